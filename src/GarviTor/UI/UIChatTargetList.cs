/*
 * Requests a page of chat-target candidates: the list's type picks online players or online
 * friends from the chat room, and any other type sends no request after the base call.
 */
using UnityEngine;

namespace GarviTor.UI
{
    public class UIChatTargetList : UIList
    {
        public override void RequestSynList(ListUpdateType updateType, int currentPage, int pageCount)
        {
            base.RequestSynList(updateType, currentPage, pageCount);

            if (m_type == ListType.ChatRoom_SelectPlayer)
            {
                Game.Instance().UnitManager.ChatRoom.GetOnlinePlayerInfo(pageCount, currentPage);
            }
            else if (m_type == ListType.ChatRoom_SelectFriend)
            {
                Game.Instance().UnitManager.ChatRoom.GetOnlineFriendInfo(pageCount, currentPage);
            }
        }
    }
}
