/*
 * Displays one inventory slot. Activity shows the content object with the item's icon, hands the
 * item to a use-item handler if there is one, and sets a stack count, while Clear hides the slot.
 * SetIndex pushes the slot's index into its page-change handlers.
 */
using UnityEngine;
using GarviTor.Common;
using GarviTor.UI;
using GarviTor.Unit;

namespace GarviTor.UI
{
	public class UIItemInfo : MonoBehaviour
	{
				
		public GameObject contains;
		
		public bool isActivity = false;
		
		public GameObject selectObj = null;
		
		public UILabel label_Num;
		
		protected void Start()
		{
			if (contains == null)
				contains = transform.GetChild(0).gameObject;
			// selectObj falls back to contains only when contains has a collider.
			if (selectObj == null && contains.GetComponent<Collider>() != null)
				selectObj = contains;
		}
		
		public void SetIndex(int i)
		{
			// A handler on the slot itself takes precedence, and handlers on children get the
			// index only when the slot has none.
			if (GetComponent<UIChangePage_BackPack>() != null)
				GetComponent<UIChangePage_BackPack>().index = i;
			else if (GetComponentsInChildren<UIChangePage_BackPack>() != null)
				foreach (UIChangePage_BackPack Event in GetComponentsInChildren<UIChangePage_BackPack>())
					Event.index = i;
		}

		public void Clear()
		{
			contains.SetActive(false);
			isActivity = false;
		}
		
		public void Activity(ZSGoods info)
		{
			contains.SetActive(true);
			isActivity = true;
			transform.GetChild(0).GetComponent<UISprite>().spriteName = info.m_sPrototype.strIconPath;
			if (transform.GetChild(0).GetComponent<UIEvent_UseItem>()){
				transform.GetChild(0).GetComponent<UIEvent_UseItem>().goodsInfo = info;
			}
            if (label_Num != null) {
                if (info.m_sPrototype.bStackEnable) {
                    // Only stackable items with more than 1 show a count, so a stack of 1 or an
                    // unstackable item leaves the label empty.
                    if (info.m_nStackDurable > 1) {
                        label_Num.text = "" + info.m_nStackDurable;
                    }
                    else {
                        label_Num.text = "";
                    }
                }
                else {
                    label_Num.text = "";
                }
            }
		}
	}
}
