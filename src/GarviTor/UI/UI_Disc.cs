/*
 * Shows the actions available for one friend, whose FriendInfo comes in through UI_Disc_Parameter
 * when the panel opens. Button 1 enters that friend's house if the friend has a name. Button 2
 * opens the message panel for the friend, and button 3 opens a delete confirmation. When the
 * deletion is confirmed, ConfirmDeleteFriend closes this panel and removes the friend. The back
 * key closes this panel, and the menu key also closes the UIT_MoreFriend panel.
 */
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UI_Disc : UIBase
    {
        private FriendInfo m_friendInfo;

        private UIList m_list;

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);
            UI_Disc_Parameter para = parameter as UI_Disc_Parameter;

            m_friendInfo = para.m_friendInfo;
        }

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);

            if (!usingThis)
                return;

            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                if (m_friendInfo != null && m_friendInfo.strCharacterName != string.Empty)
                {
                    GarviTor.Game.Instance().GameSceneManager.EnterHouse(m_friendInfo.strCharacterName);
                }
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_2)
            {
                // bFlag fills the nSex slot of the message parameter, where UI_FriendMessage shows
                // the female icon for 1 and the male icon otherwise.
                Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_FriendMessage, new UI_FriendMessageParameter(m_friendInfo.strCharacterName, m_friendInfo.strImage, m_friendInfo.strIcon, m_friendInfo.bFlag), null);
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_3)
            {
                // ConfirmDeleteFriend is passed as the callback, so nothing is deleted until the
                // confirmation UI calls it.
                Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_ConfirmDelete, new UI_ConfirmDel_ParaMeter(ConfirmDeleteFriend), null);
            }
        }

        public void ConfirmDeleteFriend()
        {
            // The panel is force-closed first and then the stored friend's name is sent to
            // FriendUnit.DeleteFriend.
            Game.Instance().UIManager.Controller.ForcedCloseUI(UIType);
            GarviTor.Game.Instance().UnitManager.FriendUnit.DeleteFriend(m_friendInfo.strCharacterName);
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            GarviTor.Game.Instance().UIManager.Controller.CloseUI(UIType);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            GarviTor.Game.Instance().UIController.CloseUI(UIType);
            GarviTor.Game.Instance().UIController.CloseUI(GarviTor.UI.UIType.UIT_MoreFriend);
        }
    }
}
