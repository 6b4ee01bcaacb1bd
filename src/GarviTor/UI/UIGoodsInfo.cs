/*
 * Represents one shop slot. Activity shows the content child, attaches a StoreGoodsAttribute to
 * the UIEvent_BuyItem on the first child and sets that child's sprite to the goods' icon path.
 * Clear hides the content and detaches the goods. SetIndex writes the slot's position into
 * UIChangePage components so a page turn knows which slot had focus.
 */
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UIGoodsInfo : MonoBehaviour
    {
        public GameObject contains;
        public bool isActivity;
        public GameObject selectObj;

        protected void Start()
        {
            if (contains == null)
            {
                contains = transform.GetChild(0).gameObject;
            }

            // The content becomes the selection target only if it carries a Collider; otherwise
            // selectObj stays null and a selection coroutine given it stops at once.
            if (selectObj == null && contains.GetComponent<Collider>() != null)
            {
                selectObj = contains;
            }
        }

        public void SetIndex(int i)
        {
            // A UIChangePage on this object takes precedence; only when there is none do all such
            // components in the children receive the index.
            if (GetComponent<UIChangePage>() != null)
            {
                GetComponent<UIChangePage>().index = i;
            }
            else if (GetComponentsInChildren<UIChangePage>() != null)
            {
                foreach (UIChangePage changePage in GetComponentsInChildren<UIChangePage>())
                {
                    changePage.index = i;
                }
            }
        }

        public void Clear()
        {
            // UIShop.Start calls Clear on each slot, possibly before this slot's own Start, so the
            // content child is resolved here as well.
            if(contains == null)
            {
                contains = transform.GetChild(0).gameObject;
            }
            contains.SetActive(false);
            isActivity = false;
            transform.GetChild(0).GetComponent<UIEvent_BuyItem>().m_GoodsAttribute = null;
        }

        public void Activity(StoreGoodsAttribute SGA)
        {
            // Activity does not resolve contains itself, so Start or Clear must have run first.
            contains.SetActive(true);
            isActivity = true;
            transform.GetChild(0).GetComponent<UIEvent_BuyItem>().m_GoodsAttribute = SGA;
            // The sprite name is read back from the goods just attached, so it always matches the
            // item now in the slot.
            transform.GetChild(0).GetComponent<UISprite>().spriteName = transform.GetChild(0).GetComponent<UIEvent_BuyItem>().m_GoodsAttribute.strIconPath; 
        }
    }
}
