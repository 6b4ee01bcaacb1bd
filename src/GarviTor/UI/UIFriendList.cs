/*
 * Pages through the friend list. RequestSynList empties friendList and asks the friend unit for a
 * page. UpdateFriendList fills the rows, caches the page's FriendInfo objects and dims offline
 * rows. UIFriendListParameter wraps a List<FriendInfo> as the row data source.
 */
using UnityEngine;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Unit;
using GarviTor.UI;

namespace GarviTor.UI
{
    public class UIFriendList : UIList
    {
        public List<FriendInfo> friendList = new List<FriendInfo>();
       
        public override void RequestSynList(ListUpdateType updateType, int currentPage, int pageCount)
        {
            base.RequestSynList(updateType, currentPage, pageCount);

            friendList.Clear();

            Game.Instance().UnitManager.FriendUnit.GetFriendInfo(pageCount, currentPage);
        }

        public void UpdateFriendList(UIListParameterBase list, int curPage, int totalNum = 0, int onlineFriendCount = 0)
        {
            base.UpdateList(list, curPage, totalNum);

            for (int i = 0; i < list.Count; i++)
            {
                friendList.Add(list.GetObject(i) as FriendInfo);
            }

			// Rows from index onlineFriendCount to the end get alpha 0.7, so the page is expected
			// to list online friends first. With 3 online friends and 8 rows, rows 3 to 7 are
			// dimmed.
			for (int i = onlineFriendCount; i < m_units.Length; i++) 
			{
				(m_units[i] as UIfriendUnit).m_spriteAlpha.alpha = 0.7f;
			}
        }
    }

    public class UIFriendListParameter : UIListParameterBase
    {
        public List<FriendInfo> m_list;

        public UIFriendListParameter(List<FriendInfo> list)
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
