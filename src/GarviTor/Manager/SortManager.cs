/*
 * Keeps the most recent sort list received from the server. Init hooks the message processor so
 * that each sort-list packet replaces listSort.
 */
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.Manager
{
    public class SortManager
    {
        public List<SortDataListDefine> listSort = new List<SortDataListDefine>();
        #region 构造函数
        public SortManager()
        {
            listSort.Clear();
        }
        public void Init()
        {
            Game.Instance().MessageProcessor.EvnOnRefreshSortList += RefreshSortList;
        }
        #endregion

        #region 接收消息，刷新排序缓存数据

        //接收排序消息，并更新
        private void RefreshSortList(NetPaket_SortListInfo pkt)
        {
            // Replaces the reference rather than copying the items, so code holding the earlier
            // list keeps its old contents.
            listSort = pkt.listSort;
        }
        #endregion
    }
}
