/*
 * Birthday picker with year, month and day columns. Each column shows three labels: the value
 * before, the current value and the value after, all wrapping. Up and down keys change the column
 * whose selected object is named obj1 for year, obj2 for month, or anything else for day. Any UI
 * event while the picker is active saves the date to the character info, sends it to the server in
 * one packet and closes the picker.
 */
using UnityEngine;
using GarviTor.Manager;
using GarviTor.Net;

namespace GarviTor.UI
{
    public class UI_BirthdaySel : UIBase
    {
        /// <summary>
        /// Three labels per column: index 0 holds the previous value, 1 the current value and 2 the
        /// next value.
        /// </summary>
        public UILabel[] labYear;
        public UILabel[] labMonth;
        public UILabel[] labDay;

        /// <summary>
        /// Years run from 1950 to 2015, months from 1 to 12 and days from 1 to the month's length,
        /// and each wraps at both ends.
        /// </summary>
        private int m_nCurrentYear;
        private int m_nCurMonth;
        private int m_nCurDay;

        //-------------------------

        void Start()
        {
            // OnDestroy removes this handler again.
            Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;
        }

        void OnDestroy()
        {
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
        }


        //-------------------------
        //  函数实现部分


        public override void OpenUI(GarviTor.UI.UIParameterBase parameter)
        {
            uiRoot.SetActive(true);
            InitBirthday();
        }

        //初始生日
        void InitBirthday()
        {
            // Starts from the birthday stored in the character info, so the picker opens on the
            // saved date.
            m_nCurrentYear = (int)Game.Instance().CharacterManager.selfCharacterInfo.m_dwYear;
            m_nCurMonth = (int)Game.Instance().CharacterManager.selfCharacterInfo.m_dwMonth;
            m_nCurDay = (int)Game.Instance().CharacterManager.selfCharacterInfo.m_dwDay;

            ShowBirthDay();
        }

        //显示生日
        void ShowBirthDay()
        {
            //year
            int nPreYear = m_nCurrentYear - 1;
            // The neighbours wrap with the range: year 1950 shows 2015 before it, and 2015 shows
            // 1950 after it.
            int nNextYear = m_nCurrentYear + 1;

            labYear[1].text = "" + m_nCurrentYear;

            if (nPreYear < 1950)
            {
                labYear[0].text = "2015";
            }
            else
            {
                labYear[0].text = "" + nPreYear;
            }

            if (nNextYear > 2015)
            {
                labYear[2].text = "1950";
            }
            else
            {
                labYear[2].text = "" + nNextYear;
            }

            //month
            nPreYear = m_nCurMonth - 1;
            // nPreYear and nNextYear are reused for months: January shows 12 before it and
            // December shows 1 after it.
            nNextYear = m_nCurMonth + 1;

            labMonth[1].text = "" + m_nCurMonth;
            if (nPreYear < 1)
            {
                labMonth[0].text = "12";
            }
            else
            {
                labMonth[0].text = "" + nPreYear;
            }

            if (nNextYear > 12)
            {
                labMonth[2].text = "1";
            }
            else
            {
                labMonth[2].text = "" + nNextYear;
            }

            //day
            nPreYear = m_nCurDay - 1;
            // For days the wrap follows the month length: on 1 April the label before shows 30,
            // and on 31 May the label after shows 1.
            nNextYear = m_nCurDay + 1;

            labDay[1].text = "" + m_nCurDay;
            int nMaxDay = GetMaxDay();
            if (nPreYear < 1)
            {
                labDay[0].text = "" + nMaxDay;
            }
            else
            {
                labDay[0].text = "" + nPreYear;
            }

            if (nNextYear > nMaxDay)
            {
                labDay[2].text = "1";
            }
            else
            {
                labDay[2].text = "" + nNextYear;
            }
        }


        /// <summary>
        /// Keys count only while the picker is the active screen.
        /// </summary>
        void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
        {
            if (usingThis == false)
            {
                return;
            }
            switch (key)
            {
                //负按键
                case InputManager.GameKey.GK_ArrowUp:
                    DealBirthDay(true);
                    break;
                //正按键
                case InputManager.GameKey.GK_ArrowDown:
                    DealBirthDay(false);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Every event that reaches here while the picker is active commits, whatever idx is: the
        /// character info is updated first, then a SelPlayerBirthDay packet carries year, month and
        /// day, and then the picker closes.
        /// </summary>
        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);

            if (usingThis == false)
            {
                return;
            }

            Game.Instance().CharacterManager.selfCharacterInfo.m_dwYear = (uint)m_nCurrentYear;
            Game.Instance().CharacterManager.selfCharacterInfo.m_dwMonth = (uint)m_nCurMonth;
            Game.Instance().CharacterManager.selfCharacterInfo.m_dwDay = (uint)m_nCurDay;

            GarviTor.Net.NetPacket_IntIntInt pPacket = new GarviTor.Net.NetPacket_IntIntInt((ushort)GarviTor.Net.NetPacketDef.SelPlayerBirthDay);
            pPacket.nFirst = m_nCurrentYear;
            pPacket.nSecond = m_nCurMonth;
            pPacket.nThird = m_nCurDay;
            GarviTor.Game.Instance().SendPacket(pPacket);

            Game.Instance().UIManager.Controller.CloseUI(GarviTor.UI.UIType.UIT_SelectBirthday);
        }


        //上下键处理
        //------------------------
        void DealBirthDay(bool bUp)
        {
            // Up lowers the value and down raises it; the column is chosen by the selected
            // object's name.
            if (bUp)
            {
                if (UICamera.selectedObject.name == "obj1") //year
                {
                    m_nCurrentYear -= 1;
                    if (m_nCurrentYear < 1950)
                    {
                        m_nCurrentYear = 2015;
                    }
                }
                else if (UICamera.selectedObject.name == "obj2") // month
                {
                    m_nCurMonth -= 1;
                    if (m_nCurMonth < 1)
                    {
                        m_nCurMonth = 12;
                    }
                }
                else //day
                {
                    m_nCurDay -= 1;
                    if (m_nCurDay < 1)
                    {
                        m_nCurDay = GetMaxDay();
                    }
                }

            }
            else
            {
                if (UICamera.selectedObject.name == "obj1") //year
                {
                    m_nCurrentYear += 1;
                    if (m_nCurrentYear > 2015)
                    {
                        m_nCurrentYear = 1950;
                    }
                }
                else if (UICamera.selectedObject.name == "obj2") // month
                {
                    // Changing month or year clamps the day to the new month length below.
                    m_nCurMonth += 1;
                    if (m_nCurMonth > 12)
                    {
                        m_nCurMonth = 1;
                    }
                }
                else //day
                {
                    m_nCurDay += 1;
                    if (m_nCurDay > GetMaxDay())
                    {
                        m_nCurDay = 1;
                    }
                }
            }

            // Example: 31 March with the month raised becomes 30 April, and 29 February 2012 with
            // the year raised becomes 28 February 2013.
            if (m_nCurDay > GetMaxDay())
            {
                m_nCurDay = GetMaxDay();
            }

            ShowBirthDay();
        }

        //得到每月最大多少天
        int GetMaxDay()
        {
            // February follows the Gregorian leap rule: 2012 and 2000 give 29 days, 2014 gives 28,
            // and 1900 would give 28 as a century not divisible by 400. Any month outside 1 to 12
            // counts as 30 days.
            switch (m_nCurMonth)
            {
                case 1:
                case 3:
                case 5:
                case 7:
                case 8:
                case 10:
                case 12:
                    return 31;
                case 4:
                case 6:
                case 9:
                case 11:
                    return 30;
                case 2:
                    if (m_nCurrentYear % 4 == 0)
                    {
                        if (m_nCurrentYear % 100 == 0 && m_nCurrentYear % 400 != 0)
                        {
                            return 28;
                        }

                        return 29;
                    }
                    return 28;
                default:
                    return 30;
            }
        }
        //------------------

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseUI(GarviTor.UI.UIType.UIT_SelectBirthday);
        }
    }
}
