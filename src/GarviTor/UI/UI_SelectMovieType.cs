/*
 * Offers the same four 2D/3D layout choices as the local-movie picker but loads nothing. Each
 * choice records the layout in the player settings, sets the media controller's play type, and
 * then replaces this UI with the private-cinema control UI. Back and menu keys just close it.
 */
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UI_SelectMovieType : UIBase
    {
        /// <summary>
        /// Private cinema controller found by the scene controller tag; it supplies mediaController
        /// and the anchor position for the next UI.
        /// </summary>
        private PrivateCinemaController controller;

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
        }

        void Start()
        {
            // Cached here; SetMovieType repeats the lookup if it is still null when a layout
            // button arrives.
            GameObject goController = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME);
            controller = goController.GetComponent<PrivateCinemaController>();
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();

            Game.Instance().UIController.CloseUI(UIType);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();

            Game.Instance().UIController.CloseUI(UIType);
        }

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);

            // Buttons 3 to 6 set a layout before switching; 7 switches and keeps whatever layout
            // is current.
            if (idx == UIEventIndex.UIEI_ButtonClicked_3)
            {
                SetMovieType(LocalMovieType.is2D);
                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_PrivateCinemaCtrl, null, controller.m_transUIPos);
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_4)
            {
                SetMovieType(LocalMovieType.is3DLR);
                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_PrivateCinemaCtrl, null, controller.m_transUIPos);
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_5)
            {
                SetMovieType(LocalMovieType.is3DUD);
                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_PrivateCinemaCtrl, null, controller.m_transUIPos);
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_6)
            {
                SetMovieType(LocalMovieType.is3DRB);
                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_PrivateCinemaCtrl, null, controller.m_transUIPos);
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_7)
            {
                // This branch reads controller directly, so it relies on Start having stored it.
                Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_PrivateCinemaCtrl, null, controller.m_transUIPos);
            }
        }


        private void SetMovieType(LocalMovieType type)
        {
            if (controller == null)
            {
                controller = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<PrivateCinemaController>();
            }

            // Same mapping as the local-movie picker: 3DLR (true, true), 3DUD (true, false), 2D
            // (false, false), 3DRB (false, true); any other value changes nothing.
            if (type == LocalMovieType.is3DLR)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is3DLR;
                controller.mediaController.SetPlayType(true, true);
            }
            else if (type == LocalMovieType.is3DUD)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is3DUD;
                controller.mediaController.SetPlayType(true, false);
            }
            else if (type == LocalMovieType.is2D)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is2D;
                controller.mediaController.SetPlayType(false, false);
            }
            else if (type == LocalMovieType.is3DRB)
            {
                Game.Instance().PlayerSettingManager.LocalMovieType = LocalMovieType.is3DRB;
                controller.mediaController.SetPlayType(false, true);
            }
        }
    }
}
