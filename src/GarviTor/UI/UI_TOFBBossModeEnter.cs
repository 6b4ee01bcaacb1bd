/*
 * Entry panel for the TOFB boss mode. On open it shows either the enter button or a tip label,
 * depending on whether the parameter says the activity is open. A click on the first button asks
 * TearOfFamousBrandLogic to request boss-mode entry, and the back key closes the panel.
 */
using UnityEngine;
using GarviTor.UI;

namespace GarviTor.UI
{
    public class UI_TOFBBossModeEnter : UIBase
    {

        public GameObject m_oButton;

        public UILabel m_labelTip;

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
            TOFBBossModeEnterParameter param = parameter as TOFBBossModeEnterParameter;

            // With a null parameter, or one of another type, neither control is toggled and both
            // keep their earlier active state.
            if (param != null)
            {
                // An open activity shows the button and hides the tip, and a closed one does the
                // reverse, so one of the two is visible.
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
        }

        public class TOFBBossModeEnterParameter : UIParameterBase
        {
            public TOFBBossModeEnterParameter()
            {
            }
            public bool ActivityIsOpen { get; set; }
        }

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                // This handler sends the request but leaves the panel open.
                Game.Instance().UnitManager.TearOfFamousBrandLogic.RequestTOFBBossModeActivityEnter();
            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseUI(GarviTor.UI.UIType.UIT_TOFBBossModeEnter);
        }
    }
}
