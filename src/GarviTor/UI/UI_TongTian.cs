/*
 * Confirmation panel for starting TongTian. OpenUI keeps the UI_TongTian_Info parameter. A click
 * on button 1 while the panel is active sends a TongTianBegin packet carrying its nSortID, closes
 * the panel through the controller, and then shows sTongFinish if it is assigned. The back key
 * also closes the panel, and base.Envent runs after the local handling for every event.
 */
using UnityEngine;

using GarviTor.Common;
using GarviTor.Net;
using GarviTor.Unit;
using GarviTor.UI;

namespace GarviTor.UI
{
    /// <summary>
    /// Carries the sort ID that UI_TongTian sends with the begin packet.
    /// </summary>
    public class UI_TongTian_Info : UIParameterBase
    {
        //Avatar在界面中的排序ＩＤ
        public int nSortID = 0;
    }
    public class UI_TongTian : UIBase
    {
        //私有成员
        private UI_TongTian_Info m_sTongTian;
        //事件
        public GameObject sTongFinish;          //窗口本体,通天塔完成时能够显示，但不能自行关闭
        //label
        public UILabel labTitle;                //通天塔标题
        public UILabel labContent1;             //内容描述1
        public UILabel labContent2;             //内容描述2

        public override void OpenUI(UIParameterBase parameter)
        {
            // This is a direct cast, so a parameter of any other non-null type throws
            // InvalidCastException here. The stored info is read only when button 1 is clicked.
            m_sTongTian = (UI_TongTian_Info)parameter;

            base.OpenUI(parameter);

            //打开界面
            uiRoot.SetActive(true);
        }

        public override void Envent(UIEventIndex idx)
        {
            //更换Avatar
            if (usingThis)
            {
                if (idx == UIEventIndex.UIEI_ButtonClicked_1)
                {
                    // The packet's single int value is the sort ID taken from the open parameter.
                    NetPacket_Int packet = new NetPacket_Int((ushort)NetPacketDef.TongTianBegin);
                    packet.nValue = m_sTongTian.nSortID;
                    Game.Instance().SendPacket(packet);
                    // Order matters here: the packet is sent first, then the panel is closed, then
                    // sTongFinish is shown.
                    CloseUI();
                    if (sTongFinish != null)
                    {
                        sTongFinish.SetActive(true);
                    }
                }
            }
            base.Envent(idx);
        }

        public void CloseUI()
        {
            Game.Instance().UIManager.Controller.CloseUI(GarviTor.UI.UIType.UIT_TongTian);
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            CloseUI();
        }
    }
}
