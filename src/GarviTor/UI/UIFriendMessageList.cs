/*
 * Lists the mail exchanged with one friend. A page request waits until friendName is set and then
 * asks the mail manager for that page. When a reply reports zero messages, the list shows a "no
 * messages" marker and moves selection to the recording button, which is addressed to that friend.
 * UIFriendMessageListParameter wraps the MailListUnit list for the rows.
 */
using UnityEngine;
using System.Collections;
using GarviTor.UI;
using System.Collections.Generic;
using GarviTor.Net;

namespace GarviTor.UI
{
    public class UIFriendMessageList : UIList
    {
        //显示没有更多信息
        public GameObject m_gNoMessageUI;
        public UIRecording m_recordingButton;

        [HideInInspector]
        public string friendName = string.Empty;

        void Start()
        {
            m_gNoMessageUI.SetActive(false);
        }

        public override void RequestSynList(ListUpdateType updateType, int currentPage, int pageCount)
        {
            base.RequestSynList(updateType, currentPage, pageCount);
            // The request goes through a coroutine because friendName may still be empty when the
            // list first asks for a page.
            StartCoroutine(WaitFriendName(currentPage));
        }

        IEnumerator WaitFriendName(int currentPage)
        {
            // Polls once per frame, so if friendName is never set, no mail request is ever sent.
            while (friendName == string.Empty)
            {
                yield return null;
            }
            Game.Instance().MailManager.AskFriendMailPage(currentPage, friendName);
        }

        public override void UpdateList(UIListParameterBase list, int curPage, int totalNum = 0)
        {
            base.UpdateList(list, curPage, totalNum);

            if (totalNum == 0)
            {
                m_gNoMessageUI.SetActive(true);
                // The recording button receives the friend's name as its receiver before it is
                // selected.
                m_recordingButton.strReciver = friendName;
                StartCoroutine(SelectObject(m_recordingButton.gameObject));
            }
            else
            {
                m_gNoMessageUI.SetActive(false);
            }
        }
    }

    public class UIFriendMessageListParameter : UIListParameterBase
    {
        public List<MailListUnit> m_list;

        public UIFriendMessageListParameter(List<MailListUnit> list)
        {
            if (list != null)
            {
                this.Count = list.Count;
                this.m_list = list;
            }
            else
            {
                this.Count = 0;
                this.m_list = null;
            }
        }

        public override GarviTor.Common.Infobase GetObject(int i)
        {
            if (i >= m_list.Count)
            {
                return null;
            }
            return this.m_list[i];
        }
    }
}
