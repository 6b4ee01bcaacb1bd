/*
 * Popup with the details of one achievement taken from a UI_AchieveInfo_Parameter: icon, name,
 * description, points, reward and either progress or completion date. The back key and the first
 * button both close it, and when m_bClose was false they also ask the achievement list to reset
 * its selection. The menu key only closes it.
 */
using UnityEngine;
using GarviTor.Net;
using System;

namespace GarviTor.UI
{
    public class UI_AchieveInfo_Parameter : UIParameterBase
    {
        public string m_strName;
        public int m_nPoint;
        public string m_strDes;
        /// <summary>
        /// Progress reached so far; together with m_nParameter, the progress needed, it is read as
        /// seconds when m_yShowType is 1.
        /// </summary>
        public uint m_nGetParameter;
        public uint m_nParameter;
        /// <summary>
        /// Seconds after midnight of 1970-01-01 at which the achievement was gained; zero means it
        /// is not yet gained.
        /// </summary>
        public ulong m_nGetTime;
        public string m_strGiftName;
        public byte m_yShowType;
        /// <summary>
        /// True closes only this popup; false also asks the achievement list to reset its
        /// selection.
        /// </summary>
        public bool m_bClose;
        public string m_strSprite;
    }

    public class UI_AchieveInfo : UIBase
    {
        public UILabel lab_Name;
        public UILabel lab_Dec;
        public UILabel lab_JinDu;
        public UILabel lab_JinduInfo;
        public UILabel lab_Gift;
        public UILabel lab_GiftInfo;
        public UILabel lab_Point;
        public UISprite pic_Achieve;

        /// <summary>
        /// Copied from the parameter at the end of OpenUI and read by the back key and the first
        /// button.
        /// </summary>
        bool m_bCloseAll;

        public override void OpenUI(UIParameterBase parameter)
        {
            m_bCloseAll = false;
            UI_AchieveInfo_Parameter param = parameter as UI_AchieveInfo_Parameter;

            pic_Achieve.spriteName = param.m_strSprite;
            lab_Name.text = param.m_strName;
            lab_Dec.text = param.m_strDes;
            // Without a gain time the progress heading and a progress fraction are shown;
            // otherwise the completion heading and the date.
            if (param.m_nGetTime == 0)
            {
                lab_JinDu.text = "当前进度:";
                // Type 1 shows both values as clock times by adding them as seconds to midnight.
                // Example: 3725 seconds reads 01:02:05.
                if (1 == param.m_yShowType)
                {
                    string str1, str2;
                    DateTime t = DateTime.Parse("1970-1-1 00:00");
                    t = t.AddSeconds(param.m_nGetParameter);
                    str1 = t.ToString("HH:mm:ss");
                    t = DateTime.Parse("1970-1-1 00:00");
                    t = t.AddSeconds(param.m_nParameter);
                    str2 = t.ToString("HH:mm:ss");

                    lab_JinduInfo.text = str1 + "/" + str2;
                }
                else
                {
                    // Other types show plain counts, such as 3/10.
                    lab_JinduInfo.text = string.Empty + param.m_nGetParameter + "/" + param.m_nParameter;
                }
            }
            else
            {
                lab_JinDu.text = "完成时间:";
                // The parsed date has unspecified kind, which ToLocalTime treats as UTC, so the
                // gain time is shown as a local date.
                DateTime t = DateTime.Parse("1970-1-1 00:00");
                t = t.AddSeconds(param.m_nGetTime);
                t = t.ToLocalTime();

                lab_JinduInfo.text = t.ToString("yyyy-MM-dd");
            }

            lab_Point.text = string.Empty + param.m_nPoint;
            // An empty reward name shows fallback text instead.
            if (param.m_strGiftName != string.Empty)
            {
                lab_GiftInfo.text = param.m_strGiftName;
            }
            else
            {
                lab_GiftInfo.text = "无";
            }

            uiRoot.SetActive(true);

            m_bCloseAll = param.m_bClose;
        }

        //按返回键
        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();

            // The first button in Envent makes the same choice.
            if (m_bCloseAll)
            {
                Game.Instance().UIManager.Controller.CloseUI(this.UIType);
            }
            else
            {
                Game.Instance().UIManager.Controller.CloseUI(this.UIType);
                (Game.Instance().UIManager.Controller.GetUI(UIType.UIT_Achievement) as UI_Achievement).ReSetSelObj();
            }
        }

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);
            // Events are ignored unless this popup is the active one.
            if (usingThis == false)
            {
                return;
            }
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                if (m_bCloseAll)
                {
                    Game.Instance().UIManager.Controller.CloseUI(this.UIType);
                }
                else
                {
                    Game.Instance().UIManager.Controller.CloseUI(this.UIType);
                    (Game.Instance().UIManager.Controller.GetUI(UIType.UIT_Achievement) as UI_Achievement).ReSetSelObj();
                }
            }
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();

            Game.Instance().UIManager.Controller.CloseUI(this.UIType);
        }
    }
}
