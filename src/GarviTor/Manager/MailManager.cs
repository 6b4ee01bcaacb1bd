/*
 * Turns server mail-list replies into MailListUnit lists and sends page requests. The general
 * mailbox reply is sorted with MailListCompare, and its total is kept for TotalMailCount. The list
 * is then handed to EvnOnReceiveMail subscribers. The friend reply goes straight to the friend
 * message UI, with its page and total, only while that UI is open. Init must run first so that
 * both handlers are subscribed.
 */
namespace GarviTor.Manager
{
    using UnityEngine;
    using System.Collections.Generic;
    using GarviTor.Net;
    using GarviTor.UI;
    using GarviTor;

    public class MailManager
    {
        public static readonly string MAIL_TYPE_VOICE = "1";
        public static readonly string MAIL_TYPE_INTEREST = "0";
        public static readonly string MAIL_TYPE_OTHER = "2";

        public delegate void Delegate_OnReceiveMail(List<MailListUnit> list);

        public event Delegate_OnReceiveMail EvnOnReceiveMail;

        int m_nTotalCount;
        public MailManager()
        {
        }

        public void Init()
        {
            m_nTotalCount = 0;
            Game.Instance().MessageProcessor.EvnOnReadMailPageRt += new MessageProcessor.Delegate_OnReadMailPageRt(HandOnMailReadRt);
            Game.Instance().MessageProcessor.EvnOnReadFriendMailPageRt += new MessageProcessor.Delegate_OnReadFriendMailPageRt(HandOnFriendMailReadRt);

        }

        /// <summary>
        /// Builds new units field by field rather than passing the packet's entries on;
        /// m_nTotalCount is stored before subscribers run, so TotalMailCount is already current
        /// inside the event.
        /// </summary>
        public void HandOnMailReadRt(NetPacket_MailList pkt)
        {
            List<MailListUnit> list = new List<MailListUnit>();
            m_nTotalCount = pkt.m_nTotalCount;
            for (int i = 0; i < pkt.vec.Count; ++i)
            {
                MailListUnit p = new MailListUnit();
                p.id = pkt.vec[i].id;
                p.strTypename = pkt.vec[i].strTypename;
                p.strTitle = pkt.vec[i].strTitle;
                p.strMsg = pkt.vec[i].strMsg;
                p.eSenderSex = pkt.vec[i].eSenderSex;
                p.strIcon = pkt.vec[i].strIcon;
                p.strSenderName = pkt.vec[i].strSenderName;
                p.strImageUrl = pkt.vec[i].strImageUrl;
                list.Add(p);
            }

            list.Sort(new GarviTor.Common.MailListCompare());

            if (EvnOnReceiveMail != null)
            {
                EvnOnReceiveMail(list);
            }
        }

        public void HandOnFriendMailReadRt(NetPacket_MailList pkt)
        {
            List<MailListUnit> list = new List<MailListUnit>();
            for (int i = 0; i < pkt.vec.Count; ++i)
            {
                MailListUnit p = new MailListUnit();
                p.id = pkt.vec[i].id;
                p.strTypename = pkt.vec[i].strTypename;
                p.strTitle = pkt.vec[i].strTitle;
                p.strMsg = pkt.vec[i].strMsg;
                p.eSenderSex = pkt.vec[i].eSenderSex;
                p.strIcon = pkt.vec[i].strIcon;
                p.strSenderName = pkt.vec[i].strSenderName;
                p.strImageUrl = pkt.vec[i].strImageUrl;
                p.m_tCreateTime = pkt.vec[i].m_tCreateTime;
                p.bRead = pkt.vec[i].bRead;
                list.Add(p);
            }
            // When the friend message UI is closed, the converted list is dropped: nothing is
            // cached and no event fires.
            if (Game.Instance().UIController.UIIsOpened(UIType.UIT_FriendMessage))
            {
                (Game.Instance().UIController.GetUI(UIType.UIT_FriendMessage) as UI_FriendMessage).m_list.UpdateList(new UIFriendMessageListParameter(list), pkt.m_nPage, pkt.m_nTotalCount);
            }
        }

        /// <summary>
        /// Sends only the page index; the reply arrives later through HandOnMailReadRt.
        /// </summary>
        public void AskMailPage(int nIndex)
        {
            NetPacket_Int pkt = new NetPacket_Int((ushort)NetPacketDef.TipinfoQueryMailList);
            pkt.nValue = nIndex;
            Game.Instance().SendPacket(pkt);
        }

        /// <summary>
        /// Uses the same packet id as AskMailPage, with the friend name added.
        /// </summary>
        public void AskFriendMailPage(int nIndex , string strFriendName)
        {
            NetPacket_IntString pkt = new NetPacket_IntString((ushort)NetPacketDef.TipinfoQueryMailList);
            pkt.nValue = nIndex;
            pkt.strValue = strFriendName;
            Game.Instance().SendPacket(pkt);
        }

        public int TotalMailCount
        {
            get
            {
                return m_nTotalCount;
            }
        }
    }
}
