/*
 * Pause dialog that shows the public m_strText in its label when it opens. Button 1 closes the
 * dialog so play continues, and button 2 enters returnScene. The back key closes the dialog, and
 * the menu key swaps it for the main menu.
 */
namespace GarviTor.UI
{
    public class UI_GamePause : UIBase
    {
        public UILabel m_labelText;

        public GarviTor.Manager.GameSceneType returnScene;

        public string m_strText;

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
            m_labelText.text = m_strText;
        }

        public override void Envent(UIEventIndex idx)
        {
            // Unlike its sibling panels, this Envent never calls base.Envent.
            if (!usingThis)
                return;

            if (idx == UIEventIndex.UIEI_ButtonClicked_1)//继续游戏
            {
                Game.Instance().UIManager.Controller.CloseUI(UIType);
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_2)//回到大厅
            {
                GarviTor.Game.Instance().GameSceneManager.EnterScene(returnScene, false);
            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            GarviTor.Game.Instance().UIManager.Controller.CloseUI(UIType);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            GarviTor.Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, GarviTor.UI.UIType.UIT_MainMenuCtrl);
        }
    }
}
