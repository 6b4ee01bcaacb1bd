/*
 * Shows one ranking board from network packets in a fixed grid of HistorySortInfo rows. Start
 * subscribes InitShow to the history ranking event and hides every row. InitShow ignores packets
 * whose sort ID or child type differ from nSortID and nChildType, so several boards can listen to
 * the same event. A matching packet fills at most one row per grid child, sets the column label
 * and title sprite from nSortID, and formats the player's own value with the same note-type rule
 * the rows use. OnDestroy removes the subscription.
 */
using UnityEngine;
using System.Collections;
using GarviTor.UI;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.UI{

	public class HistorySortList : MonoBehaviour {
		
		/// <summary>
		/// Each child of grid must carry a HistorySortInfo, and the child count caps how many
		/// records can be shown.
		/// </summary>
		public GameObject grid;

		public UILabel myPlace;
		public UILabel jiluText;
		public UISprite picTitle;
		// 总项数
		protected int countOfList = 0;
		
		// 列表UI项目数组
        protected HistorySortInfo[] pageUnits;
		
		// 排行榜记录信息列表
		protected List<SortDataBase> friendList;

		/// <summary>
		/// Together with nChildType, this must match the packet's sort ID and child type for
		/// InitShow to accept it.
		/// </summary>
		public int nSortID = 0;

        public int nChildType = 0;

        private byte yNoteType = 0;
		protected virtual void Start()
		{
            // Removing before adding keeps a single registration of the handler.
            Game.Instance().MessageProcessor.EvnOnGetHistorySortList -= this.InitShow;
            Game.Instance().MessageProcessor.EvnOnGetHistorySortList += this.InitShow;

			if (pageUnits == null)
			{
                pageUnits = new HistorySortInfo[grid.transform.childCount];
				
				for (int i = 0; i < grid.transform.childCount; i++)
                    pageUnits[i] = grid.transform.GetChild(i).GetComponent<HistorySortInfo>();
			}
			
			for (int i=0; i<grid.transform.childCount; ++i)
				pageUnits[i].Clear();
		}
		
		protected void OnDestroy()
		{
			Game.Instance().MessageProcessor.EvnOnGetHistorySortList -= this.InitShow;
		}

        public void InitShow(NetPacket_GetSortInfo pkt) {
            // Packets for other boards or child types return here without touching the UI.
            if (nSortID != (int)pkt.m_sSortData.dwSortID || nChildType != pkt.m_sSortData.yChildType)
                return;
            friendList = pkt.m_sSortData.listSortInfo;
            nChildType = pkt.m_sSortData.yChildType;

            countOfList = friendList.Count;
            yNoteType = pkt.m_sSortData.yNoteType;
			
			// A packet may arrive before Start has built the row array, so it is built here as
			// well.
			if (pageUnits == null)
			{
				pageUnits = new HistorySortInfo[grid.transform.childCount];
				
				for (int i = 0; i < grid.transform.childCount; i++)
					pageUnits[i] = grid.transform.GetChild(i).GetComponent<HistorySortInfo>();
			}
			
			// Every row is hidden first, so rows left over from a longer earlier list do not stay
			// visible.
			for (int i=0; i<grid.transform.childCount; ++i)
				pageUnits[i].Clear();
			
			int num = countOfList;

			// Example: 25 records and 10 grid rows show only the first 10 records.
			if (num > pageUnits.Length)
				num = pageUnits.Length;

			for (int i = 0; i < num; i++) {
                // The note type goes in before Activity, because Activity reads it to format the
                // value.
                pageUnits[i].SetNoteType(yNoteType);
				pageUnits[i].Activity(friendList[i]);
			}
			ShowPage();
            // Sort IDs outside 1 to 5 leave the column label and title sprite as they were.
            if (nSortID == 1) {
                picTitle.spriteName = "UI_DianFeng_BiaoTi_003";
                jiluText.text = "时间";
            }
            else if (nSortID == 2) {
                jiluText.text = "金钱";
                picTitle.spriteName = "UI_DianFeng_BiaoTi_002";
            }
            else if (nSortID == 3) {
                jiluText.text = "名牌数";
                if (pkt.m_sSortData.yChildType == 0)
                    picTitle.spriteName = "UI_DianFeng_BiaoTi_007";
                else
                    picTitle.spriteName = "UI_DianFeng_BiaoTi_006";
            }
            else if (nSortID == 4) {
                jiluText.text = "分数";
                picTitle.spriteName = "UI_DianFeng_BiaoTi_005";
            }
            else if (nSortID == 5) {
                jiluText.text = "时间";
                picTitle.spriteName = "UI_DianFeng_BiaoTi_001";
            }
			
            // A value of 0 shows a fixed placeholder label under either note type. Otherwise note
            // type 0 formats the value as hh:mm:ss and other types print the number.
            if (yNoteType == 0) {
                if (pkt.m_nMyPlace == 0) {
                    myPlace.text = "无";
                }
                else {
                    int h = 0;
                    int m = 0;
                    int s = 0;
                    int nTime = 0;
                    nTime = pkt.m_nMyPlace;
                    // Example: 125 gives h = 0, m = 2 and s = 5, shown as 00:02:05.
                    h = nTime / 3600;
                    nTime = nTime % 3600;
                    m = nTime / 60;
                    nTime = nTime % 60;
                    s = nTime;
                    myPlace.text = "";
                    if (h >= 10) {
                        myPlace.text += h;
                    }
                    else {
                        myPlace.text += "0" + h;
                    }
                    myPlace.text += ":";
                    if (m >= 10) {
                        myPlace.text += m;
                    }
                    else {
                        myPlace.text += "0" + m;
                    }
                    myPlace.text += ":";
                    if (s >= 10) {
                        myPlace.text += s;
                    }
                    else {
                        myPlace.text += "0" + s;
                    }
                }
            }
            else {
                if (pkt.m_nMyPlace == 0) {
                    myPlace.text = "无";
                }
                else {
                    myPlace.text =  "" + pkt.m_nMyPlace;
                }
            }
        }
		
		// 刷新项目日志显示
		protected void ShowPage()
		{
		}
		
		// 翻入下一页
		public bool NextPage(int index)
		{

            return true;
        }
		
		// 翻回上一页
		public bool PreviousPage()
		{
			return true;
		}

		/// <summary>
		/// Reselects Obj on each fixed update until the UI camera reports it as selected, forcing
		/// controller navigation each time. It ends at once if Obj is null.
		/// </summary>
		protected IEnumerator SelectObject(GameObject Obj)
		{
			while(Obj != null && UICamera.selectedObject != Obj)
			{
				UICamera.currentScheme = UICamera.ControlScheme.Controller;
				UICamera.selectedObject = Obj;
				
				yield return new WaitForFixedUpdate();
			}
		}
	}
}
