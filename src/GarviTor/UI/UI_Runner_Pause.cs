/*
 * Pause menu for the runner game: continue, the back key and the menu key each unpause and close
 * the panel. The second button unpauses and loads the hall scene.
 */
using UnityEngine;

namespace GarviTor.UI
{
    public class UI_Runner_Pause : UIBase {

        public override void Envent(UIEventIndex idx)
        {
            // Envent does not call the base handler, and buttons act only while this is the active
            // UI.
            if (usingThis)
            {
                if (idx == UIEventIndex.UIEI_ButtonClicked_1)//返回继续游戏
                {
                    GameAttribute.gameAttribute.Pause(false);
                    Game.Instance().UIManager.Controller.CloseUI(UIType);
                }
                else if (idx == UIEventIndex.UIEI_ButtonClicked_2)//返回大厅
                {

                    // The pause is cleared before the scene switch, and this panel is not closed
                    // on this path.
                    GameAttribute.gameAttribute.Pause(false);
                    Game.Instance().GameSceneManager.EnterScene(Manager.GameSceneType.SquareCarnivalHall, false);

                }
            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            GameAttribute.gameAttribute.Pause(false);
            Game.Instance().UIManager.Controller.CloseUI(UIType);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            GameAttribute.gameAttribute.Pause(false);
            Game.Instance().UIManager.Controller.CloseUI(UIType);
        }
    }
}
