/*
 * Dialog for changing the worn title. Its list is shown on open and hidden on reset. Button 1
 * looks up the list's keyword among the titles the list holds and tells the server about the
 * choice only when it differs from the current title. It then returns to the main menu.
 */
using UnityEngine;
using GarviTor.Unit;
using GarviTor.Common;
using GarviTor.Net;
using GarviTor.UI;

namespace GarviTor.UI
{
    public class UI_TitleDialg : UIBase
    {
        public UIList m_list; 

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);

            // Events are ignored while this dialog is not the one in use.
            if (usingThis == false)
            {
                return;
            }

            if (idx == UIEventIndex.UIEI_ButtonClicked_1)	//	更换称号
            {
                //设置称号
                if (m_list.m_strKeyword != null && m_list.m_strKeyword != string.Empty)
                {
                    // m_list must actually be a UITitleInfoList for its cached titles to be
                    // searched.
                    UITitleInfoList titleList = m_list as UITitleInfoList;
                    foreach (TitleInfo title in titleList.friendList)
                    {
                        if (title.strTitle == m_list.m_strKeyword)
                        {
                            if (Game.Instance().AchievementManager.strCurrentTitle != title.strTitle )
                            {
                                //服务器修改
                                NetPacket_IntString pa = new NetPacket_IntString((ushort)NetPacketDef.SelChengHao);
                                pa.strValue = title.strTitle;
                                Game.Instance().SendPacket(pa); //发包
                            }
                            break; 
                        }
                    }
                    
                    // The dialog closes whether or not a matching title was found or a packet was
                    // sent.
                    Game.Instance().UIManager.Controller.CloseThisOpenNextUI(this.UIType, UIType.UIT_MainMenuCtrl, null, null);
                }
            }

            
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseThisOpenNextUI(this.UIType, UIType.UIT_MainMenuCtrl, null, null);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            Game.Instance().UIManager.Controller.CloseUI(this.UIType);
        }

        public override void ResetUI()
        {
            base.ResetUI();
            // The list stays inactive while the dialog is reset, and OpenUI reactivates it after
            // the base open.
            m_list.gameObject.SetActive(false);
        }

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            m_list.gameObject.SetActive(true);
        }
    }
}
