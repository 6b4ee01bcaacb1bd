/*
 * Friend list panel whose buttons act on the friend currently selected in m_list, identified by
 * the character name in m_strKeyword. Button 1 enters that friend's house, and button 2 opens a
 * chat with them using the FriendInfo looked up in the UIFriendList. Button 3 asks before deleting
 * the friend, and button 4 swaps this panel for the more-friends panel. Each frame, Update watches
 * the list page and trades the bottom unit's downward paging for the more-friends button once page
 * 3 is reached. OpenUI puts both back to their starting state.
 */
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UI_Friend : UIBase
    {
        public UIList m_list;

        public GameObject m_buttonMoreFriend;

        public UIListUnit bottomButton;

        /// <summary>
        /// Records which layout was last applied, so Update changes the button and direction only
        /// when the page crosses the threshold.
        /// </summary>
        bool showButton = false;

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);

            if (!usingThis)
                return;

            if (idx == UIEventIndex.UIEI_ButtonClicked_1)//进入厅
            {
                // A null or empty keyword means no friend is selected, and the button does
                // nothing.
                if (m_list.m_strKeyword != null && m_list.m_strKeyword != string.Empty)
                {
                    GarviTor.Game.Instance().GameSceneManager.EnterHouse(m_list.m_strKeyword);
                }
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_2)//have a chat
            {
                if (m_list.m_strKeyword != null && m_list.m_strKeyword != string.Empty)
                {
                    FriendInfo friendInfo = null;
                    // Linear search of the list's friends by name; the first match is used, and no
                    // match means no chat opens.
                    foreach (FriendInfo info in (m_list as UIFriendList).friendList)
                    {
                        if (info.strCharacterName == m_list.m_strKeyword)
                        {
                            friendInfo = info;
                            break;
                        }
                    }

                    if (friendInfo != null)
                    {
                        Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_FriendMessage, new UI_FriendMessageParameter(friendInfo.strCharacterName, friendInfo.strImage, friendInfo.strIcon, friendInfo.bFlag), null);
                    }
                }
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_3)//删除好友
            {
                // ConfirmDeleteFriend reads m_list.m_strKeyword only when the confirmation calls
                // it, so the friend deleted is the one selected at that moment.
                Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_ConfirmDelete, new UI_ConfirmDel_ParaMeter(ConfirmDeleteFriend), null);
            }
            else if (idx == UIEventIndex.UIEI_ButtonClicked_4)//more friend
            {
                Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, GarviTor.UI.UIType.UIT_MoreFriend);
            }
        }

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            // Opening always starts in the layout for the first pages, and Update corrects it if
            // the list is already at page 3 or later.
            showButton = false;
            m_buttonMoreFriend.SetActive(false);
            bottomButton.m_direction = PageDirection.Down;
        }

        public void ConfirmDeleteFriend()
        {
            GarviTor.Game.Instance().UnitManager.FriendUnit.DeleteFriend(m_list.m_strKeyword);
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            // The back key returns to the main menu instead of only closing.
            Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, GarviTor.UI.UIType.UIT_MainMenuCtrl);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            GarviTor.Game.Instance().UIManager.Controller.CloseUI(UIType);
        }

        /// <summary>
        /// The request size is m_units.Length, so one page asks for as many friends as the list has
        /// unit slots.
        /// </summary>
        public void UpDateList()
        {
            // Re-requests the current page (CurrentPage is the 0-based index the request takes).
            m_list.RequestSynList(ListUpdateType.UpDate, m_list.CurrentPage, m_list.m_units.Length);
        }

        void Update()
        {
            // For pages 0 to 2 the bottom unit pages down and the more-friends button is hidden;
            // from page 3 on, the button appears and the bottom unit's direction becomes Unknown.
            if (m_list.CurrentPage >= 3 && !showButton)
            {
                showButton = true;
                m_buttonMoreFriend.SetActive(true);
                bottomButton.m_direction = PageDirection.Unknown;
            }
            else if (m_list.CurrentPage < 3 && showButton)
            {
                showButton = false;
                m_buttonMoreFriend.SetActive(false);
                bottomButton.m_direction = PageDirection.Down;
            }
        }
    }
}
