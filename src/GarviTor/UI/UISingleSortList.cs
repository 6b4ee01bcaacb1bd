/*
 * Shows a ranking board in a grid of UISingleSortInfo rows from whatever packet the single-ranking
 * event delivers. InitShow takes every packet and adopts its sort ID and child type. It then hides
 * all rows and fills at most one row per grid child, passing each row the note type and name
 * before its record. The player's own place arrives 0-based, with -1 for not ranked, and is shown
 * 1-based. Start subscribes the handler and OnDestroy removes it.
 */
using UnityEngine;
using System.Collections;
using GarviTor.UI;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Unit;
using GarviTor.Net;

namespace GarviTor.UI
{
	public class UISingleSortList : MonoBehaviour
	{
		
        public GameObject grid;

        public UITexture picOne;
        public UITexture picTwo;
        public UITexture picThree;

		public UILabel myPlace;

        public GameObject btOne;
        public GameObject btTwo;
        public GameObject btThree;
		// 总项数
		protected int countOfList = 0;
		
		// 列表UI项目数组
        protected UISingleSortInfo[] pageUnits;
		
		// 排行榜记录信息列表
		protected List<SortDataBase> friendList;

		public int nSortID = 0;
        protected int nChildType = 0;

        private byte yNoteType = 0;
        private string strNoteType = string.Empty;
        public UIType m_yOpenType;
		protected virtual void Start()
		{
            Game.Instance().MessageProcessor.EvnOnGetSingleSortList -= this.InitShow;
            Game.Instance().MessageProcessor.EvnOnGetSingleSortList += this.InitShow;
			// This check reads nSortID as it stands when Start runs, because InitShow overwrites
			// it later from each packet.
			if(nSortID == 4){
				btOne.SetActive(false);
				btTwo.SetActive(false);
				btThree.SetActive(false);
			}

			if (pageUnits == null)
			{
				pageUnits = new UISingleSortInfo[grid.transform.childCount];
				
				for (int i = 0; i < grid.transform.childCount; i++)
					pageUnits[i] = grid.transform.GetChild(i).GetComponent<UISingleSortInfo>();
			}
			
			for (int i=0; i<grid.transform.childCount; ++i)
				pageUnits[i].Clear();
            // The three textures start disabled, and this class never enables them again.
            picOne.enabled = false;
            picTwo.enabled = false;
            picThree.enabled = false;
		}
		
		protected void OnDestroy()
		{
			Game.Instance().MessageProcessor.EvnOnGetSingleSortList -= this.InitShow;
		}
        // 初始化排行榜信息列表数据
        public void InitShow(NetPacket_GetSortInfo pkt) {
            friendList = pkt.m_sSortData.listSortInfo;
            nSortID = (int)pkt.m_sSortData.dwSortID;
            nChildType = pkt.m_sSortData.yChildType;
            countOfList = friendList.Count;
            yNoteType = pkt.m_sSortData.yNoteType;
            strNoteType = pkt.m_sSortData.strNoteName;
            
            if (pageUnits == null)
            {
                pageUnits = new UISingleSortInfo[grid.transform.childCount];

                // When the array is built here, each row also gets its page index. The array built
                // in Start skips that step.
                for (int i = 0; i < grid.transform.childCount; i++)
                {
                    pageUnits[i] = grid.transform.GetChild(i).GetComponent<UISingleSortInfo>();
                    pageUnits[i].SetPageIndex(i);
                }
            }
            
            for (int i=0; i<grid.transform.childCount; ++i)
                pageUnits[i].Clear();
            
            int num = countOfList;

            // Example: 30 records and 10 rows fill only 10 rows.
            if (num > pageUnits.Length)
                num = pageUnits.Length;

            for (int i = 0; i < num; i++)
            {
                pageUnits[i].SetIndex(i);
                pageUnits[i].SetNoteType(yNoteType, strNoteType);
                pageUnits[i].Activity(friendList[i]);
            }
            // Example: 0 shows as 1, and -1 shows a fixed not-ranked label. The increment changes
            // the packet object itself.
            if (pkt.m_nMyPlace == -1)
            {
                myPlace.text = "未入榜";
            }
            else
            {
                pkt.m_nMyPlace++;
                myPlace.text = "" + pkt.m_nMyPlace;
            }
            ShowPage();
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
		/// Reselects Obj on each fixed update until the UI camera reports it as selected, and ends
		/// at once if Obj is null.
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
