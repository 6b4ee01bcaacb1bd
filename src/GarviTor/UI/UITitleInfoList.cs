/*
 * Supports the title-choosing dialog. UITitleInfoList requests a page of titles and keeps that
 * page's TitleInfo objects in friendList. Each UITiltleInfoUnit shows one title in its colour,
 * with a frame on the title currently worn. UIChangePage_TitleInfo forwards the page buttons to
 * the list, and UITitleListParameter wraps the title list as row data.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.Common;
using System.Collections.Generic;

namespace GarviTor.UI
{
    public class UIChangePage_TitleInfo : UIChangePage
    {
        public UITitleInfoList friendList;
       

        protected override void NextPage(int index)
        {
            friendList.NextPage(index);
        }
        protected override void PreviousPage()
        {
            friendList.PreviousPage();
        }
    }


    public class UITiltleInfoUnit : UIListUnit
    {
        public UISprite picSel;     //左边选中框
        public UILabel labTitle;    //称号栏

        public override void Clear()
        {
            base.Clear();
            picSel.enabled = false;
        }
        public override void Activity(Infobase o = null)
        {
            base.Activity(o);

            TitleInfo titleInfo = o as TitleInfo;

            // The frame is switched off first, so a reused row shows it only when its title is the
            // current one.
            picSel.enabled = false;

            //称号栏
            labTitle.text = titleInfo.strTitle;
            // The colour is looked up only for a non-empty title; otherwise the label keeps
            // whatever colour it had before.
            if (titleInfo.strTitle != string.Empty && titleInfo.strTitle != null)
            {
                labTitle.color = Game.Instance().AchievementManager.GetTitleColor(titleInfo.strTitle);
            }
            

            //选中框
            if (titleInfo.strTitle == Game.Instance().AchievementManager.strCurrentTitle)
            {
                picSel.enabled = true;
            }

            // The keyword is the title text itself, which UI_TitleDialg matches against friendList
            // to find the chosen title.
            m_strKeyword = titleInfo.strTitle;
        }
    }

    public class UITitleInfoList : UIList
    {
        public List<TitleInfo> friendList = new List<TitleInfo>();

        public override void RequestSynList(ListUpdateType updateType, int currentPage, int pageCount)
        {
            base.RequestSynList(updateType, currentPage, pageCount);

            // Emptied before each request, so it holds only the titles handed to the latest
            // UpdateTitleList.
            friendList.Clear();

            Game.Instance().AchievementManager.UpdateTitleDialgPage(currentPage, pageCount);
        }

        public void UpdateTitleList(UIListParameterBase list, int curPage, int totalNum = 0, int onlineFriendCount = 0)
        {
            base.UpdateList(list, curPage, totalNum);

            for (int i = 0; i < list.Count; i++)
            {
                friendList.Add(list.GetObject(i) as TitleInfo);
            }
        }
    }

    public class UITitleListParameter : UIListParameterBase
    {
        public List<TitleInfo> m_list;

        public UITitleListParameter(List<TitleInfo> list)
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

        public override Infobase GetObject(int i)
        {
            if (i >= m_list.Count)
            {
                return null;
            }
            return this.m_list[i];
        }
    }
}
