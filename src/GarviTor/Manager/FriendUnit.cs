/*
 * Requests friend data from the server and pushes the replies into whichever friend-list UI is
 * open. Init binds the friend-info and delete-friend events. GetFriendInfo asks for one page, and
 * the reply is converted from SocietyInfo to FriendInfo before it reaches the list. DeleteFriend's
 * reply only makes the open UI reload its own list, and when neither UIT_FriendInfo nor
 * UIT_MoreFriend is open a reply has no effect.
 */
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.UI;
using GarviTor.Net;
using UnityEngine;

namespace GarviTor.Manager
{
    public class FriendUnit
    {
        public FriendUnit()
        {
        }

        public void Init()
        {
            Game.Instance().MessageProcessor.EvnOnGetFriendInfo += this.HandleEvnOnGetFriendInfo;
            Game.Instance().MessageProcessor.EvnOnDelFriend += new MessageProcessor.Delegate_OnDelFriend(HandleEvnOnDelFriend);
        }

        /// <summary>
        /// Only sends the request; no reply handler for it is bound here.
        /// </summary>
        public void GetIsChiefPlayerFriend(string strName)
        {
            NetPacket_String packet = new NetPacket_String( (ushort)NetPacketDef.GetIsChiefPlayerFriend );
            packet.strValue = strName;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// The first packet field is the page size, the second the page value as the caller gives
        /// it.
        /// </summary>
        public void GetFriendInfo(int nCountPerPage, int nCountPage)
        {
            NetPacket_IntInt packet = new NetPacket_IntInt( (ushort)NetPacketDef.GetFriendInfo );
            packet.nFirst = nCountPerPage;
            packet.nSecond = nCountPage;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// Each entry is copied field by field; an empty list still reaches the UI, which then gets
        /// an empty page.
        /// </summary>
        private void HandleEvnOnGetFriendInfo(List<SocietyInfo> arraySociety, int nCurrentPage, int nTotalFriendNum , int nOnlineFriendCount)
        {
            List<FriendInfo> arrayFriend = new List<FriendInfo>();
            foreach (SocietyInfo item in arraySociety)
            {
                FriendInfo info = new FriendInfo();
                info.strCharacterName = item.strName;
                info.strIcon = item.strIcon;
                info.strImage = item.strImage;
                info.bFlag = item.nProfessionSexuality;
                // Any nonzero bHaveNoRead counts as unread: 0 gives false, while 1 or 5 give true.
                if (item.bHaveNoRead == 0)
                {
                    info.bNoRead = false;
                }
                else
                {
                    info.bNoRead = true;
                }
                arrayFriend.Add(info);
            }
            // UIT_FriendInfo wins when both are open, and only one list is updated.
            if (Game.Instance().UIManager.Controller.UIIsOpened(UIType.UIT_FriendInfo))
            {
                ((Game.Instance().UIManager.Controller.GetUI(UIType.UIT_FriendInfo) as UI_Friend).m_list as UIFriendList).UpdateFriendList(new UIFriendListParameter(arrayFriend), nCurrentPage, nTotalFriendNum, nOnlineFriendCount);
            }
            else if (Game.Instance().UIManager.Controller.UIIsOpened( UIType.UIT_MoreFriend ))
            {
                ((Game.Instance().UIManager.Controller.GetUI((UIType.UIT_MoreFriend)) as UI_MoreFriend).m_list as UIFriendList).UpdateFriendList(new UIFriendListParameter(arrayFriend), nCurrentPage, nTotalFriendNum, nOnlineFriendCount);
            }
        }

        public void DeleteFriend(string strFriendName)
        {
            NetPacket_String packet = new NetPacket_String((ushort)NetPacketDef.SocietyDelFriend);
            packet.strValue = strFriendName;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// Takes no data from the event; the open UI is asked to refresh rather than the entry
        /// being removed locally.
        /// </summary>
        public void HandleEvnOnDelFriend()
        {
            if (Game.Instance().UIManager.Controller.UIIsOpened(UIType.UIT_FriendInfo))
            {
                (Game.Instance().UIManager.Controller.GetUI(UIType.UIT_FriendInfo) as UI_Friend).UpDateList();
            }
            else if (Game.Instance().UIManager.Controller.UIIsOpened( UIType.UIT_MoreFriend ))
            {
                (Game.Instance().UIManager.Controller.GetUI((UIType.UIT_MoreFriend)) as UI_MoreFriend).UpDateList();
            }
        }
    }
}
