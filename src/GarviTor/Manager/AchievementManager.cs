/*
 * Keeps the client's copy of the player's achievements, medals and titles, and pushes parts of it
 * to the UI. Init subscribes three MessageProcessor events. The full achievement reply replaces
 * m_vAchievement and recomputes the point total, while finish notices patch single entries in
 * place and add their points. Titles come from two sources: earned achievements that carry a title
 * with their own color, and m_vChengHao, whose titles share one color set by SynchChengHaoRt. The
 * paging methods cut filtered slices of these lists and pass them straight to existing UI lists,
 * so the matching UI must be open first.
 */
namespace GarviTor.Manager
{
    using UnityEngine;
    using GarviTor;
    using UnityEngine.UI;
    using GarviTor.Net;
    using GarviTor.UI;
    using System.Collections.Generic;


    public class AchievementManager
    {
        public delegate void Delegate_AskAllAchievementRtAgain();
        public delegate void Delegate_UpdateMedalWallShow();
        public delegate void Delegate_PreMedalPage();
        public delegate void Delegate_NextMedalPage();

        public event Delegate_AskAllAchievementRtAgain EvnAskAllAchievementRtAgain;
        public event Delegate_UpdateMedalWallShow EvnUpdateMedalWallShow;
        public event Delegate_PreMedalPage EvnAskPreMedalPage;
        public event Delegate_NextMedalPage EvnAskNextMedalPage;

        public bool m_bTaskInit;
        /// <summary>
        /// Sum of m_dwPoint over achievements whose m_tGetTime is non-zero; rebuilt by
        /// HandleOnAskAllAchievementRt and raised by AddFinishAchievement.
        /// </summary>
        public int m_nTotalAchievePoint;
        public List<SAchievementInfo> m_vAchievement = new List<SAchievementInfo>();
        //勋章列表
        public List<SAchievementInfo> m_vMedallist = new List<SAchievementInfo>();
        //最近获得的成就列表
        public List<SAchievementInfo> m_vLastGetAhcievelist = new List<SAchievementInfo>();
        //别人的成就列表
        public List<SAchievementInfo> m_vLastOhterAhcievelist = new List<SAchievementInfo>();

        /// <summary>
        /// Extra titles from the server; any that matches no achievement title takes the single
        /// color held in yColorR, yColorG and yColorB.
        /// </summary>
        public List<string> m_vChengHao = new List<string>();
        public string strCurrentTitle = string.Empty;

        byte yColorR;
        byte yColorG;
        byte yColorB;

        /// <summary>
        /// Returns the live list, not a copy; after the next full reply the field points to a new
        /// list, and a reference taken here earlier is left emptied by Clear.
        /// </summary>
        public List<SAchievementInfo> AchievementData
        {
            get
            {
                return m_vAchievement;
            }
        }

        public void OnPreMedalPage()
        {
            if (EvnAskPreMedalPage != null)
            {
                EvnAskPreMedalPage();
            }
        }
        public void OnNextMedalPage()
        {
            if (EvnAskNextMedalPage != null)
            {
                EvnAskNextMedalPage();
            }
        }

        /// <summary>
        /// Call once before any server reply; each call adds another subscription, so a second call
        /// would run every handler twice per packet.
        /// </summary>
        public void Init()
        {
            m_bTaskInit = false;
            Game.Instance().MessageProcessor.EvnOnAskAllAchievementRt += new MessageProcessor.Delegate_AskAllAchievementRt(HandleOnAskAllAchievementRt);
            Game.Instance().MessageProcessor.EvnOnSynMedalInfo += new MessageProcessor.Delegate_SynMedalInfo(HandleOnSynMedalInfo);

            Game.Instance().MessageProcessor.EvnOnFinishAchievement += new MessageProcessor.Delegate_FinishAchievement(AddFinishAchievement);
        }

        public void HandleOnSynMedalInfo(NetPacket_SynchMedalInfo pkt)
        {
            // Clear empties the old list object before the field is pointed at a new list built
            // from the packet, so any reference taken earlier ends up empty.
            m_vMedallist.Clear();
            m_vMedallist = new List<SAchievementInfo>(pkt.m_vAchievement.ToArray());
            if (EvnAskAllAchievementRtAgain != null)
            {
                EvnAskAllAchievementRtAgain();
            }
        }

        public void HandleOnAskAllAchievementRt(NetPkt_SAchievementInfo pkt)
        {
            // The total restarts at zero and counts only earned entries; for example, entries
            // worth 10 and 20 with non-zero m_tGetTime and one worth 5 with m_tGetTime 0 give 30.
            m_nTotalAchievePoint = 0;
            m_bTaskInit = true;
            m_vAchievement.Clear();
            m_vAchievement = new List<SAchievementInfo>(pkt.m_vAchievement.ToArray());

            int nCount = m_vAchievement.Count;
            for (int i = 0; i < nCount; ++i)
            {
                if (m_vAchievement[i].m_tGetTime != 0)
                {
                    m_nTotalAchievePoint += (int)m_vAchievement[i].m_dwPoint;
                }
            }
        }

        /// <summary>
        /// An nAdd of 1 appends strTitle even if it is already present; any other value removes
        /// only the first equal entry and does nothing when none matches.
        /// </summary>
        public void AddChengHao(string strTitle, int nAdd)
        {
            if (nAdd == 1)
            {
                m_vChengHao.Add(strTitle);
            }
            else
            {
                int nCount = m_vChengHao.Count;
                for (int i = 0; i < nCount; ++i)
                {
                    if (m_vChengHao[i] == strTitle)
                    {
                        m_vChengHao.RemoveAt(i);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the list of earned achievements, latest first.
        /// </summary>
        public void SortLastGetAchieve()
        {
            m_vLastGetAhcievelist.Clear();
            int nCount = m_vAchievement.Count;
            for (int i = 0; i < nCount; ++i)
            {
                if (m_vAchievement[i].m_tGetTime != 0)
                {
                    m_vLastGetAhcievelist.Add(m_vAchievement[i]);
                }
            }
            m_vLastGetAhcievelist.Sort(new GarviTor.Common.AchievementCompare());
        }
        //显示称号
        public void DealSelTitleRt(string strTitle)
        {
            // The raw title is stored before the substitution below, so the color lookup uses what
            // was selected and an empty title falls back to white.
            strCurrentTitle = strTitle;
            if (Game.Instance().UIController.UIIsOpened(UIType.UIT_MainMenuCtrl))
            {
                // An empty title or the fixed first entry from UpdateTitleDialgPage is shown as a
                // prompt label instead; the label is only touched while the main menu UI is open.
                if (strTitle == string.Empty || strTitle == "无称号")
                {
                    strTitle = "点击更换称号";
                }
                (Game.Instance().UIController.GetUI(UIType.UIT_MainMenuCtrl) as UI_MainMenu).labChenghao.text = "【" + strTitle + "】";
                (Game.Instance().UIController.GetUI(UIType.UIT_MainMenuCtrl) as UI_MainMenu).labChenghao.color = GetTitleColor(strCurrentTitle);
            }
        }


        public void SynchChengHaoRt(NetPacket_SynchChengHaoInfo pkt)
        {
            // m_vChengHao now refers to the packet's own list, and the three bytes become the one
            // color for these titles.
            m_vChengHao = pkt.m_vChengJiu;
            strCurrentTitle = pkt.m_strCurrentTitle;
            yColorR = pkt.m_yColorR;
            yColorG = pkt.m_yColorG;
            yColorB = pkt.m_yColorB;
        }

        /// <summary>
        /// Returns white for null, empty or unknown titles. A matching achievement title wins first
        /// and uses its own bytes scaled to 0..1; otherwise a match in m_vChengHao uses the shared
        /// bytes, so R=255, G=128, B=0 gives (1.0, about 0.502, 0).
        /// </summary>
        public Color GetTitleColor(string strTitle)
        {
            Color color = new Color(1, 1, 1);
            if (string.IsNullOrEmpty(strTitle))
            {
                return color;
            }
            int nCount = m_vAchievement.Count;
            for (int j = 0; j < nCount; ++j)
            {
                if (m_vAchievement[j].m_strTitle == strTitle && strTitle != string.Empty)
                {
                    color.r = m_vAchievement[j].m_yColorR / 255.0f;
                    color.g = m_vAchievement[j].m_yColorG / 255.0f;
                    color.b = m_vAchievement[j].m_yColorB / 255.0f;
                    return color;
                }
            }

            nCount = m_vChengHao.Count;
            for (int k = 0; k < nCount; ++k)
            {
                if (m_vChengHao[k] == strTitle)
                {
                    color.r = yColorR / 255.0f;
                    color.g = yColorG / 255.0f;
                    color.b = yColorB / 255.0f;
                    return color;
                }
            }
            return color;
        }

        /// <summary>
        /// Builds the titles in a fixed order: the placeholder entry, then titles of earned
        /// achievements in m_vAchievement order, then every m_vChengHao entry. It then passes one
        /// page to the title dialog. For example, 3 earned titles and 2 extra titles make 6
        /// entries; nPage 1 with nPageCount 4 keeps indices 4 and 5, and 6 is passed as the total.
        /// </summary>
        public void UpdateTitleDialgPage(int nPage , int nPageCount)
        {
            List<GarviTor.Common.TitleInfo> list = new List<GarviTor.Common.TitleInfo>();

            GarviTor.Common.TitleInfo tls = new GarviTor.Common.TitleInfo();
            tls.strTitle = "无称号";
            list.Add(tls);

            int nCount = m_vAchievement.Count;
            for (int i = 0; i < nCount; ++i)
            {
                GarviTor.Common.TitleInfo info = new GarviTor.Common.TitleInfo();
                if (m_vAchievement[i].m_tGetTime != 0 && m_vAchievement[i].m_strTitle != string.Empty)
                {
                    info.strTitle = m_vAchievement[i].m_strTitle;
                    list.Add(info);
                }
            }

            nCount = m_vChengHao.Count;
            for (int i = 0; i < nCount; ++i )
            {
                GarviTor.Common.TitleInfo info = new GarviTor.Common.TitleInfo();
                info.strTitle = m_vChengHao[i];
                list.Add(info);
            }

            int nMinSlot = nPage * nPageCount;
           
            int nMaxSlot = (nPage + 1) * nPageCount;

            nCount = list.Count;
            List<GarviTor.Common.TitleInfo> listGet = new  List<GarviTor.Common.TitleInfo>();
            for (int j = 0; j < nCount; ++j)
            {
                if (j >= nMinSlot && j < nMaxSlot)
                {
                    listGet.Add(list[j]);
                }
            }
            ((Game.Instance().UIManager.Controller.GetUI(UIType.UIT_Title) as UI_TitleDialg).m_list as UITitleInfoList).UpdateTitleList(new UITitleListParameter(listGet), nPage, nCount);
        }

        /// <summary>
        /// Updates the first achievement with nTaskId in place; an unknown id changes nothing. A
        /// zero nGetTime only records the parameter and time. A non-zero one also adds the points
        /// and opens the completion popup, and for a non-zero m_yModelType it asks the medal wall
        /// to redraw.
        /// </summary>
        public void AddFinishAchievement(uint nTaskId, ulong nGetTime , uint dwParameter)
        {
            int nCount = m_vAchievement.Count;
            for (int i = 0; i < nCount; ++i)
            {
                if (m_vAchievement[i].m_dwAchieveID == nTaskId)
                {
                    m_vAchievement[i].m_dwGetParameter = dwParameter;

                    m_vAchievement[i].m_tGetTime = nGetTime;

                    UI_AchievementComplete_Parameter param = new UI_AchievementComplete_Parameter();
                    param.m_nPoint = (int)m_vAchievement[i].m_dwPoint;
                    param.m_strName = m_vAchievement[i].m_strName;
                    param.m_strIcon = m_vAchievement[i].m_strIcon;
                    if (nGetTime != 0)
                    {
                        m_nTotalAchievePoint += param.m_nPoint;
                        Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_AchieveComplete, param);
                        if (m_vAchievement[i].m_yModelType != 0 && EvnUpdateMedalWallShow != null)
                        {
                            EvnUpdateMedalWallShow();
                        }
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Pages twelve at a time; yType 5 takes every entry, and any other value keeps entries
        /// whose m_yFenLei equals it. nNowCount counts every match, not just the page, and reaches
        /// the UI as the total; for example, nPage 1 keeps the 13th to 24th matches.
        /// </summary>
        public void GetAchievementList(byte yType, int nPage)
        {
            List<SAchievementInfo> list = new List<SAchievementInfo>();
            int nNowCount = 0;
            int nCount = m_vAchievement.Count;

            int nMinSlot = nPage * 12;

            int nMaxSlot = (nPage + 1) * 12;

            for (int i = 0; i < nCount; ++i)
            {
                if (yType == 5)
                {
                    if (nNowCount >= nMinSlot && nNowCount < nMaxSlot)
                    {
                        list.Add(m_vAchievement[i]);
                    }
                    ++nNowCount;
                }
                else if (yType == m_vAchievement[i].m_yFenLei)
                {
                    if (nNowCount >= nMinSlot && nNowCount < nMaxSlot)
                    {
                        list.Add(m_vAchievement[i]);
                    }
                    ++nNowCount;
                }
            }
            ((Game.Instance().UIManager.Controller.GetUI(UIType.UIT_Achievement) as UI_Achievement).m_list as UIAchievementList).UpdateAchievementList(new UIAchievementListParameter(list), nPage, nNowCount);
        }
    }

}
