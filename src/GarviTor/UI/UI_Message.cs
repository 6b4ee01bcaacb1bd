/*
 * Shows the mail inbox four messages per page. Opening the UI resets to page 1 and asks the mail
 * manager for that page; the manager's receive-mail event hands the page's list back to Refresh,
 * which fills the item slots and updates the page label and arrows. NextPage and PreviousPage move
 * the one-based page counter and request again. They record in m_updateType how the returned list
 * should be laid out, so a request and its reply share that field. For each friend-request mail,
 * Refresh also asks whether the sender is already a friend, and the answer arrives through a
 * second event that enables that item's buttons.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Manager;
using GarviTor.Net;

namespace GarviTor.UI
{
    public class UI_Message : UIBase
    {
        /// <summary>
        /// Fixed slots reused for every page: slot i shows entry i of the current list, and the
        /// friend-status handler relies on that same index match.
        /// </summary>
        public MessageItem[] Items;

        /// <summary>
        /// Shows the page as "(current/total)".
        /// </summary>
        public UILabel showPage;

        /// <summary>
        /// Forward arrow, hidden through alpha 0 on the last page.
        /// </summary>
        public UISprite RightOrDown;

        /// <summary>
        /// Back arrow, hidden through alpha 0 on page 1.
        /// </summary>
        public UISprite LeftOrUp;

        /// <summary>
        /// One-based page number; the mail manager is asked for currentPage - 1.
        /// </summary>
        private int currentPage = 0;

        /// <summary>
        /// Pages needed for the manager's total mail count at four per page, recomputed on every
        /// refresh.
        /// </summary>
        private int totalPage = 0;

        /// <summary>
        /// Entry count of the last received list; the Down branch uses it to fill the final,
        /// possibly short, page.
        /// </summary>
        private int mailArrayCount;

        // 邮件消息
        private List<MailListUnit> m_mailList = null;

        // 邮件状态
        private UpdateType m_updateType = UpdateType.Reset;

        // 加入引用
        void Awake()
        {
            // Each subscription here is removed in OnDestroy, so these events do not keep calling
            // into this panel after it is destroyed.
            Game.Instance().MailManager.EvnOnReceiveMail += HandelOnRefreshMailList;
            Game.Instance().MessageProcessor.EvnOnGetIsChiefPlayerFriend += HandelEvnOnGetIsChiefPlayerFriend;
        }

        // 减少引用
        void OnDestroy()
        {
            Game.Instance().MailManager.EvnOnReceiveMail -= HandelOnRefreshMailList;
            Game.Instance().MessageProcessor.EvnOnGetIsChiefPlayerFriend -= HandelEvnOnGetIsChiefPlayerFriend;
        }

        // 处理邮件消息
        void HandelOnRefreshMailList(List<MailListUnit> list)
        {
            this.Refresh(list);
        }

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            // Every opening restarts at page 1 with a Reset layout, whatever page was shown
            // before.
            this.currentPage = 1;
            this.AskMailPage(UpdateType.Reset);
        }

        private void AskMailPage(UpdateType updateType)
        {
            // Stored before the request so the matching Refresh knows whether it answers a reset,
            // a forward or a backward move; the list passed to Refresh carries no such flag.
            this.m_updateType = updateType;
            // The manager takes a zero-based page index, so page 1 requests index 0.
            Game.Instance().MailManager.AskMailPage(this.currentPage - 1);
        }

        private void Refresh(List<MailListUnit> list)
        {
            this.m_mailList = list;

            // Slots per page; it also caps the fill loops below.
            int pagecount = 4;
            int modCount = Game.Instance().MailManager.TotalMailCount % pagecount;
            // Ceiling division: 9 mails gives 9 / 4 = 2 plus 1 for the remainder 1, so 3 pages,
            // while 8 mails gives exactly 2.
            this.totalPage = Game.Instance().MailManager.TotalMailCount / pagecount + (modCount > 0 ? 1 : 0);
            this.mailArrayCount = list.Count;

            // Reset hides every slot, then fills one slot per list entry and stops after four; a
            // null entry leaves its slot hidden but still uses up that slot.
            if (m_updateType == UpdateType.Reset)
            {
                foreach (MessageItem item in Items)
                {
                    if (item != null)
                    {
                        item.Active(false);
                    }
                }

                int index = 0;
                foreach (MailListUnit unit in list)
                {
                    if (unit != null && Items[index] != null)
                    {
                        Items[index].Active(true);

                        // 传入内容
                        if ((unit.strTypename.CompareTo(MailManager.MAIL_TYPE_VOICE) == 0))		// 语音消息
                        {
							Items[index].SetType(MessageItem.MessageItemType.MIT_Voice);
							Items[index].SetVoiceURL( unit.strMsg );
							Items[index].SetParameter( unit.strSenderName );
                        }
						else if((unit.strTypename.CompareTo(MailManager.MAIL_TYPE_INTEREST) == 0)) // 请求好友类型
						{
							Items[index].SetType(MessageItem.MessageItemType.MIT_FriendRequest);
							Items[index].SetParameter( unit.strSenderName );
							// Friend-request buttons start in the (false, true) state; the
							// friend-status handler switches them to (true, true) when the sender
							// turns out not to be a friend.
							Items[index].SetButtonEnable( false,true );
							// The answer comes back through the EvnOnGetIsChiefPlayerFriend event
							// subscribed in Awake.
							Game.Instance().UnitManager.FriendUnit.GetIsChiefPlayerFriend( unit.strSenderName );
						}
                        else	// 其它类型
                        {
							Items[index].SetType(MessageItem.MessageItemType.MIT_Info);
							Items[index].SetParameter( unit.strSenderName );
                        }

                        // These fields are set for every mail type; m_nMailID ties the slot back
                        // to its mail record.
                        Items[index].SetContent(unit.strTitle,unit.strIcon,unit.strImageUrl);
                        Items[index].SenderName = unit.strSenderName;
                        Items[index].HeadIcon = unit.strIcon;
                        Items[index].m_nMailID = unit.id;
                    }
                    // The index advances even for null entries, so slot positions stay aligned
                    // with list positions.
                    ++index;
                    if(index >= pagecount) break;
                }
            }
            else if (m_updateType == UpdateType.Down)
            {
                // A forward move also hides every slot first, so slots beyond the new list's
                // length stay hidden.
                foreach (MessageItem item in Items)
                {
                    if (item != null)
                    {
                        item.Active(false);
                    }
                }

                // On the last page exactly mailArrayCount slots are filled, which can be fewer
                // than four: with 9 mails, page 3 shows one slot.
                if (this.currentPage == this.totalPage)
                {
                    
                    int index = 0;
                    // Here index always equals i.
                    for (int i = 0; i < this.mailArrayCount; i++)
                    {
                        Items[index].Active(true);

                        MailListUnit listUnit = list[i];
                        if(listUnit != null)
                        {
                            // 传入内容
                            if ((listUnit.strTypename.CompareTo(MailManager.MAIL_TYPE_VOICE) == 0))		// 语音消息
                            {
								Items[index].SetType(MessageItem.MessageItemType.MIT_Voice);
								Items[index].SetVoiceURL( listUnit.strMsg );
								Items[index].SetParameter( listUnit.strSenderName );
                            }
							else if((listUnit.strTypename.CompareTo(MailManager.MAIL_TYPE_INTEREST) == 0)) // 请求好友类型
							{
								Items[index].SetType(MessageItem.MessageItemType.MIT_FriendRequest);
								Items[index].SetParameter( listUnit.strSenderName );
								Items[index].SetButtonEnable( false,true );
								Game.Instance().UnitManager.FriendUnit.GetIsChiefPlayerFriend( listUnit.strSenderName );
								
							}
                            else	// 其它类型
                            {
								Items[index].SetType(MessageItem.MessageItemType.MIT_Info);
								Items[index].SetParameter(listUnit.strSenderName);
                            }

                            Items[index].SetContent(listUnit.strTitle, listUnit.strIcon, listUnit.strImageUrl);
                            Items[index].SenderName = listUnit.strSenderName;
                            Items[index].HeadIcon = listUnit.strIcon;
                            Items[index].m_nMailID = listUnit.id;
                        }

                        ++index;
                    }
                }
                else
                {
                    int index = 0;
                    // On earlier pages up to four entries are filled, stopping early if the list
                    // is shorter; a null entry skips its slot.
                    for (int i = 0; i < pagecount; i++)
                    {
                        if (i >= list.Count)
                            break;

                        MailListUnit listUnit = list[i];
                        if(listUnit == null)
                        {
                            ++index;
                            continue;
                        }
                        Items[index].Active(true);

                        // 传入内容
                        if ((listUnit.strTypename.CompareTo(MailManager.MAIL_TYPE_VOICE) == 0))		// 语音消息
                        {
							Items[index].SetType(MessageItem.MessageItemType.MIT_Voice);
							Items[index].SetVoiceURL( listUnit.strMsg );
							Items[index].SetParameter( listUnit.strSenderName );
                        } 
                        else if((listUnit.strTypename.CompareTo(MailManager.MAIL_TYPE_INTEREST) == 0))	// 请求好友类型
						{
							Items[index].SetType(MessageItem.MessageItemType.MIT_FriendRequest);
							Items[index].SetParameter( listUnit.strSenderName );
							Items[index].SetButtonEnable( false,true );
							Game.Instance().UnitManager.FriendUnit.GetIsChiefPlayerFriend( listUnit.strSenderName );							
						}
						else	// 其它类型
                        {
							Items[index].SetType(MessageItem.MessageItemType.MIT_Info);
							Items[index].SetParameter( listUnit.strSenderName );
                        }

                        Items[index].SetContent(listUnit.strTitle, listUnit.strIcon, listUnit.strImageUrl);
                        Items[index].SenderName = listUnit.strSenderName;
                        Items[index].HeadIcon = listUnit.strIcon;
                        Items[index].m_nMailID = listUnit.id;

                        ++index;
                    }
                }
            }
            else if (m_updateType == UpdateType.Up)
            {
                // A backward move does not hide slots first; it overwrites slots from list
                // positions 0 to 3, and a slot whose entry is null keeps its previous state.
                int index = 0;
                for (int i = 0; i < pagecount; i++)
                {
                    MailListUnit listUnit = list[i];
                    if(listUnit == null)
                    {
                        ++index;
                        continue;
                    }
                    Items[index].Active(true);

                    // 传入内容
                    if ((listUnit.strTypename.CompareTo(MailManager.MAIL_TYPE_VOICE) == 0))	// 语音消息
                    {
						Items[index].SetType(MessageItem.MessageItemType.MIT_Voice);
						Items[index].SetVoiceURL( listUnit.strMsg );
						Items[index].SetParameter( listUnit.strSenderName );
                    }
					else if((listUnit.strTypename.CompareTo(MailManager.MAIL_TYPE_INTEREST) == 0))	// 请求好友类型
					{
						Items[index].SetType(MessageItem.MessageItemType.MIT_FriendRequest);
						Items[index].SetParameter( listUnit.strSenderName );
						Items[index].SetButtonEnable( false,true );
						Game.Instance().UnitManager.FriendUnit.GetIsChiefPlayerFriend( listUnit.strSenderName );
					}
					else	// 其它类型
                    {
						Items[index].SetType(MessageItem.MessageItemType.MIT_Info);
						Items[index].SetParameter(listUnit.strSenderName);
                    }

                    Items[index].SetContent(listUnit.strTitle, listUnit.strIcon, listUnit.strImageUrl);
                    Items[index].SenderName = listUnit.strSenderName;
                    Items[index].HeadIcon = listUnit.strIcon;
                    Items[index].m_nMailID = listUnit.id;

                    ++index;
                }
            }

            // The label and arrows are updated after every layout, whatever the update type.
            this.ShowPage();
        }

        protected void ShowPage()
        {
            // On page 2 of 3 this reads "(2/3)".
            this.showPage.text = "(" + this.currentPage + "/" + this.totalPage +")";

            if (this.currentPage == this.totalPage)
            {
                if (RightOrDown != null)
                {
                    RightOrDown.alpha = 0f;
                }
            }
            else
            {
                if (RightOrDown != null)
                {
                    RightOrDown.alpha = 1f;
                }
            }

            if (this.currentPage == 1)
            {
                if (LeftOrUp != null)
                {
                    LeftOrUp.alpha = 0f;
                }
            }
            else
            {
                if (LeftOrUp != null)
                {
                    LeftOrUp.alpha = 1f;
                }
            }
        }

        /// <summary>
        /// Returns false without a request when already on the last page; otherwise it advances and
        /// requests the next page with a Down layout.
        /// </summary>
        public bool NextPage(int index)
        {
            if (this.currentPage >= this.totalPage)
            {
                return false;
            }
        
            ++this.currentPage;

            AskMailPage(UpdateType.Down);

            return true;
        }

        /// <summary>
        /// Mirror of NextPage: it refuses on page 1, otherwise steps back and requests with an Up
        /// layout.
        /// </summary>
        public bool PreviousPage()
        {
            if (this.currentPage <= 1)
            {
                return false;
            }

            --this.currentPage;

            AskMailPage(UpdateType.Up);

            return true;
        }

        /// <summary>
        /// Coroutine that, once per physics step, forces the controller scheme and reselects Obj
        /// until UICamera reports Obj as selected or Obj becomes null.
        /// </summary>
        protected IEnumerator SelectObject(GameObject Obj)
        {
            while(Obj != null && UICamera.selectedObject != Obj)
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;
                UICamera.selectedObject = Obj;
                yield return new WaitForFixedUpdate();
            }
            yield break;
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();

            // The back key closes this panel and opens the main menu panel.
            Game.Instance().UIManager.Controller.CloseThisOpenNextUI(this.UIType, GarviTor.UI.UIType.UIT_MainMenuCtrl, null, null);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();

            // The menu key only closes this panel and opens nothing else.
            Game.Instance().UIManager.Controller.CloseUI(this.UIType);
        }

        // 获取好友数据 是否为好友
        void HandelEvnOnGetIsChiefPlayerFriend(bool isTrue, string strFriendName)
        {
            // Answers that arrive before any list has been received are ignored.
            if (this.m_mailList == null) return;
            for (int i = 0; i < m_mailList.Count;i++ )
            {
                if (m_mailList[i] != null)
                {
                    MailListUnit listUnit = m_mailList[i];
                    // Only a negative answer (isTrue false) for a friend-request mail from that
                    // sender enables the buttons, using the index match between list entry i and
                    // slot i.
                    if ((listUnit.strTypename.CompareTo(MailManager.MAIL_TYPE_INTEREST) == 0) && listUnit.strSenderName == strFriendName && isTrue == false)
                    {
                        Items[i].SetButtonEnable(true, true);
                    }
                }
            }
        }
    }
}
