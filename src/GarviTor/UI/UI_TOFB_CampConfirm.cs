/*
 * Camp confirmation panel. On open it hides the three flag containers and shows the one matching
 * the parameter's camp flag (red, blue or boss), then always activates UIRoot. CloseUI hides the
 * root and destroys the GameObject. ResetUI and Envent are overridden with empty bodies, so the
 * base versions of them do not run for this panel.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.Unit;

namespace GarviTor.UI
{
    public class UI_TOFB_CampConfirm : UIBase
    {

        public GameObject UIRoot;

        public GameObject SpriteContainerCampFlagRed;

        public GameObject SpriteContainerCampFlagBlue;

        public GameObject SpriteContainerCampFlagRedBoss;

        void Start()
        {
        }

        public override void OpenUI(UIParameterBase parameter)
        {

            // Flags are touched only when the blue and red containers are both assigned. Otherwise
            // the root opens with the flags as they were.
            if( SpriteContainerCampFlagBlue != null && SpriteContainerCampFlagRed != null)
            {
                SpriteContainerCampFlagBlue.SetActive(false);
                SpriteContainerCampFlagRed.SetActive(false);
                SpriteContainerCampFlagRedBoss.SetActive(false);

                TOFBOpenCampConfirmParameter param = parameter as TOFBOpenCampConfirmParameter;
                // A null parameter, or an unmatched flag value, leaves all three containers
                // hidden.
                if (param != null)
                {
                    if (param.uCampFlag == (uint)LogicDefine.TOFBCamp.ETC_Red)
                    {
                        SpriteContainerCampFlagRed.SetActive(true);
                    }
                    else if (param.uCampFlag == (uint)LogicDefine.TOFBCamp.ETC_Blue)
                    {
                        SpriteContainerCampFlagBlue.SetActive(true);
                    }
                    else if (param.uCampFlag == (uint)LogicDefine.TOFBCamp.ETC_Boss)
                    {
                        SpriteContainerCampFlagRedBoss.SetActive(true);
                    }
                }

            }
            // This sits outside the check, so the root is shown in every case.
            UIRoot.SetActive(true);
        }

        public override void ResetUI()
        {

        }

        public override void Envent(UIEventIndex idx)
        {
            
        }

        public void CloseUI()
        {
            UIRoot.SetActive(false);
            GameObject.Destroy(this.gameObject);
        }
    }
}
