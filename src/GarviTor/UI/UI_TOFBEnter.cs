/*
 * Entry panel for the normal TOFB activity. It has the same button-or-tip layout as the boss-mode
 * entry, but its first button calls TearOfFamousBrandLogic.RequestEnter, and the back key closes
 * the UIT_TOFBEnter panel.
 */
using UnityEngine;
using GarviTor.UI;

namespace GarviTor.UI
{
    public class UI_TOFBEnter : UIBase
    {

        public GameObject m_oButton;

        public UILabel m_labelTip;

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
            TOFBEnterParameter param = parameter as TOFBEnterParameter;
            // True shows the enter button and hides the tip. False shows the tip and hides the
            // button.
            if (param.ActivityIsOpen)
            {
                m_oButton.SetActive(true);
                m_labelTip.gameObject.SetActive(false);
            }
            else
            {
                m_oButton.SetActive(false);
                m_labelTip.gameObject.SetActive(true);
            }
        }

        public class TOFBEnterParameter : UIParameterBase
        {
            public TOFBEnterParameter()
            {
            }
            public bool ActivityIsOpen { get; set; }
        }

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                // The panel stays open after the request.
                Game.Instance().UnitManager.TearOfFamousBrandLogic.RequestEnter();
            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseUI(GarviTor.UI.UIType.UIT_TOFBEnter);
        }
    }
}
