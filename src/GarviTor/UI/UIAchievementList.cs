/*
 * Drives a paged list of achievements. RequestSynList empties the cached friendList and asks the
 * achievement manager for a page. The reply comes back through UpdateAchievementList, which resets
 * every unit, hands the page to the base list and refills friendList from the parameter.
 * UIAchievementListParameter wraps a List<SAchievementInfo> as the Count/GetObject source the base
 * list reads.
 */
using UnityEngine;
using GarviTor.Net;
using System.Collections.Generic;
using GarviTor.Unit;

namespace GarviTor.UI
{
    public class UIAchievementList : UIList
    {
        public List<SAchievementInfo> friendList = new List<SAchievementInfo>();
       
        public override void RequestSynList(ListUpdateType updateType, int currentPage, int pageCount)
        {
            base.RequestSynList(updateType, currentPage, pageCount);

            friendList.Clear();

            // m_dwData is narrowed to a byte and passed along with the requested page number.
            Game.Instance().AchievementManager.GetAchievementList((byte)m_dwData, currentPage);
        }

        public void UpdateAchievementList(UIListParameterBase list, int curPage, int totalNum = 0, int onlineFriendCount = 0)
        {
            // Units are cleared before the base fill because UIAchievementUnit.Activity only ever
            // hides its cover sprite and relies on Clear to turn it back on.
            for (int i = 0; i < m_units.Length; i++)
            {
                m_units[i].Clear();
            }

            base.UpdateList(list, curPage, totalNum);

            for (int i = 0; i < list.Count; i++)
            {
                friendList.Add(list.GetObject(i) as SAchievementInfo);
            }
            

           
        }
    }

    public class UIAchievementListParameter : UIListParameterBase
    {
        public List<SAchievementInfo> m_list;

        public UIAchievementListParameter(List<SAchievementInfo> list)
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
