/*
 * Holo-map panel for one destination: while it is in use, the OK key enters the carnival hall
 * scene unless that scene is already loaded. Opening the panel shows the model, and resetting it
 * hides the model and destroys the panel. Pressing back closes the panel and restores the holo
 * map's hover state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarviTor.UI.HoloMap;
using GarviTor.Manager;
using GarviTor.UI;

namespace GarviTor.UI.HoloMap
{
    public class CtrlHoloMap_Canival : UIBase
    {
        public GameObject Model;
        bool canControll = true;

        public void Start()
        {
            // Removing the handler before adding it keeps at most one copy of this subscription
            // registered.
            Game.Instance().InputManager.EvnOnGameKeyRelease -= new Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
            Game.Instance().InputManager.EvnOnGameKeyRelease += new Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
        }

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
            Model.SetActive(true);
        }

        public override void ResetUI()
        {
            base.ResetUI();
            Model.SetActive(false);
            Destroy(this.gameObject);
        }

        void OnEnable()
        {
            // For 0.1 s after the panel becomes active, key releases are ignored, so a release
            // arriving right after opening does not trigger a scene change.
            canControll = false;
            StartCoroutine(CanControll());
        }

        IEnumerator CanControll()
        {
            yield return new WaitForSeconds(.1f);
            canControll = true;
        }

        void OnDestroy()
        {
            // Destroy in ResetUI leads here, which unregisters the handler so the input manager
            // does not keep calling a destroyed panel.
            Game.Instance().InputManager.EvnOnGameKeyRelease -= new Delegate_OnGameKeyRelease(HandleEvnOnGameKeyRelease);
        }

        void HandleEvnOnGameKeyRelease(InputManager.GameKey key)
        {
            // usingThis comes from UIBase, and both it and the 0.1 s delay must allow input before
            // any key is handled.
            if (usingThis && canControll)
            {
                if (key == InputManager.GameKey.GK_Ok && Game.Instance().GameSceneManager.CurrentGameScene != GameSceneType.SquareCarnivalHall)
                {
                    Game.Instance().GameSceneManager.EnterScene(GameSceneType.SquareCarnivalHall, false);
                }
            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseUI(this.UIType);

            // The hover target is reset before its static reference is cleared, since it can no
            // longer be reached afterwards.
            HoloMapControllerV2.selectHoverTarget.Reset();
            HoloMapControllerV2.selectHoverTarget = null;
            HoloMapControllerV2.ShowObj();
        }

    }
}
