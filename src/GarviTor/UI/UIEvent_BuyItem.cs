/*
 * Clicking a shop entry opens the buy panel, hands it this entry's goods data and object, and
 * records the entry as the shop's selected item; Back returns controller focus to the entry.
 */
using UnityEngine;
using System.Collections;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UIEvent_BuyItem : MonoBehaviour
    {

        public GameObject buyItemUI;
		public StoreGoodsAttribute m_GoodsAttribute;

        void OnClick()
        {
			buyItemUI.SetActive (true);
			buyItemUI.GetComponentInChildren<UIShowGoodsInfo> ().GetGoodsInfo (m_GoodsAttribute, gameObject);
			((Game.Instance ().UIManager.Controller.GetUI (UIType.UIT_HoloMap_Shop)) as UI_Shop).selectItem = this.gameObject;
        }

        public void Back()
        {
            UICamera.currentScheme = UICamera.ControlScheme.Controller;
            StartCoroutine(SelectObj());
        }

        IEnumerator SelectObj()
        {
            // Reassigns the selection every fixed update until UICamera reports this object as
            // selected.
            while (UICamera.selectedObject != gameObject)
            {
                UICamera.selectedObject = gameObject;
                yield return new WaitForFixedUpdate();
            }
        }
    }
}
