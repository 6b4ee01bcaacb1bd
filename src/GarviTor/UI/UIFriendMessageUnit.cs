/*
 * One mail row. Activity keeps the MailListUnit, shows an unread marker when bRead is 0 and prints
 * the creation time as a local date and time. ReadMessage then uses the kept mail to tell the
 * server it was read.
 */
using UnityEngine;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.UI
{
    public class UIFriendMessageUnit : UIListUnit
    {
        public UILabel m_labelDate;
        public UILabel m_labelTime;

        //标记已读
        public UISprite m_spriteNoRead;
        //打开录音播放
        public UIRecording m_recording;

        private MailListUnit m_mailInfo;
        
        public override void Clear()
        {
            base.Clear();

            m_labelDate.text = string.Empty;
            m_labelTime.text = string.Empty;
            m_spriteNoRead.gameObject.SetActive(false);

            m_mailInfo = null;
        }

        public override void Activity(Infobase o = null)
        {
            base.Activity(o);

            MailListUnit mail = o as MailListUnit;

            m_mailInfo = mail;
            m_strKeyword = mail.strMsg;
            if (mail.bRead == 0)
            {
                m_spriteNoRead.gameObject.SetActive(true);
            }
            else
            {
                m_spriteNoRead.gameObject.SetActive(false);
            }
            
            // m_tCreateTime counts seconds since 1970-01-01. The parsed start has unspecified
            // kind, which ToLocalTime treats as UTC, so 86400 becomes 1970-01-02 00:00 UTC shifted
            // into the local zone.
            System.DateTime time = System.DateTime.Parse("1970-1-1 00:00");

            if (mail.m_tCreateTime != 0)
            {
                time = time.AddSeconds(mail.m_tCreateTime);
                time = time.ToLocalTime();

                m_labelDate.text = time.ToString("yyyy-MM-dd");
                m_labelTime.text = time.ToString("HH:mm");
            }
            else
            {
                // Zero means no timestamp, so a fixed placeholder is shown instead of a 1970 date.
                m_labelDate.text = "没有记录日期";
                m_labelTime.text = string.Empty;
            }
        }
        
        /// <summary>
        /// 阅读邮件
        /// </summary>
        public void ReadMessage()
        {
            if (m_mailInfo.bRead == 1)
            {
                return;
            }
            
            // The marker is hidden on the client right away, and the packet carries only the mail
            // id.
            m_spriteNoRead.gameObject.SetActive(false);

            NetPacket_Int64 pa = new NetPacket_Int64((ushort)NetPacketDef.TipinfoReadMail);
            pa.nValue = m_mailInfo.id;

            Game.Instance().SendPacket(pa);
        }
    }
}
