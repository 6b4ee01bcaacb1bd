/*
 * Shows a panel whose first button, clicked while the panel is active, raises EvnStartSwayGame and
 * then asks the UI controller to close the panel by its UIType. ResetUI drops every subscriber and
 * destroys the panel's GameObject.
 */
using UnityEngine;

namespace GarviTor.UI
{
    public class UI_Sway : UIBase
    {
        public delegate void Delegate_StartSwayGame();
        /// <summary>
        /// ResetUI sets this to null, so handlers added before a reset no longer run after it.
        /// </summary>
        public event Delegate_StartSwayGame EvnStartSwayGame;

        /// <summary>
        /// 外部调用的打开逻辑
        /// </summary>
        /// <param name="parameter">参数</param>
        public override void OpenUI(UIParameterBase parameter)
        {
            uiRoot.SetActive(true);
        }

        /// <summary>
        /// 外部调用的清理逻辑
        /// </summary>
        public override void ResetUI()
        {
            EvnStartSwayGame = null;
            GameObject.Destroy(this.gameObject);
        }

        /// <summary>
        /// 接受事件
        /// </summary>
        /// <param name="idx">UI事件总类</param>
        public override void Envent(UIEventIndex idx)
        {
            if (usingThis)
            {
                if (idx == UIEventIndex.UIEI_ButtonClicked_1)
                {
                    if (EvnStartSwayGame != null)
                    {
                        // The event fires before CloseUI, so handlers run while the panel is still
                        // open.
                        EvnStartSwayGame();
                    }
                    CloseUI();
                }
            }
        }

        public void CloseUI()
        {
            Game.Instance().UIManager.Controller.CloseUI(UIType);
        }

    }
}
