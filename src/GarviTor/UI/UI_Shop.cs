/*
 * Handles the back key for the shop: ignored while the return panel is up, closes an open confirm
 * panel and reselects the remembered item, and otherwise closes the shop and clears the holo map's
 * hover target before showing its objects again.
 */
using UnityEngine;
using GarviTor.Common;
using GarviTor.Manager;

namespace GarviTor.UI
{
    public class UI_Shop : UIBase
    {
        public GameObject ConfirmUI;
        public GameObject ReturnUI;

        [HideInInspector]
        public GameObject selectItem;

        public override void OnKeyBackThis()
        {
            // Returning here also skips base.OnKeyBackThis.
            if (ReturnUI.activeInHierarchy) return;
            base.OnKeyBackThis();
            if (!ConfirmUI.activeInHierarchy)
            {
                Game.Instance().UIManager.Controller.CloseUI(UIType);
                HoloMapControllerV2.selectHoverTarget.Reset();
                HoloMapControllerV2.selectHoverTarget = null;
                HoloMapControllerV2.ShowObj();
            }
            else
            {
                ConfirmUI.SetActive(false);
                UICamera.selectedObject = selectItem;

            }
        }
       
    
    }
}
