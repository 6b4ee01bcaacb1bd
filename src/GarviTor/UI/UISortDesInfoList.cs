/*
 * Shows one leaderboard's entries a page at a time, driven by the sort-info packet event rather
 * than by OpenUI. Start subscribes InitShow to the message processor and OnDestroy removes it;
 * each packet replaces the entry list, resets to page 1, fills the slots and shows the player's
 * place and the board title. The slots are grid's children, collected once in child order by
 * whichever of OnEnable or InitShow runs first. NextPage and PreviousPage refill the same slots,
 * ShowPage updates label and arrows, and Envent maps a pressed slot back to its entry to open that
 * player's board.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using GarviTor.UI;
using GarviTor.UI.Event;
using GarviTor.Manager;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.UI
{

    /// <summary>
    /// 排行榜列表显示
    /// </summary>
    public class UISortDesInfoList : UIBase
    {

        /// <summary>
        /// 物体集合
        /// </summary>
        public GameObject grid;
        /// <summary>
        /// 上按钮
        /// </summary>
        public UISprite LeftOrUp;
        /// <summary>
        /// 下按钮
        /// </summary>
        public UISprite RightOrDown;
        /// <summary>
        /// 页数
        /// </summary>
        public UILabel showPage;

        /// <summary>
        /// Shows the player's own one-based rank, or a not-ranked text when the packet reports -1.
        /// </summary>
        public UILabel myPlace;

        public UILabel labTitle;
        /// <summary>
        /// 总数据数
        /// </summary>
        protected int countOfList;
        /// <summary>
        /// //每一页可以显示的对象个数
        /// </summary>
        protected UISortDesInfo[] pageUnits;
        //总页数
        protected int totalPages;
        //当前页
        protected int page;
        //数据集合
        protected List<SortDataBase> friendList;
        /// <summary>
        /// 排行榜那个子分类
        /// </summary>
        protected int nSortID;
        protected int nChildType;

        /// <summary>
        /// Note type and name from the last packet, handed to every slot through SetNoteType on
        /// each refill.
        /// </summary>
        private byte yNoteType;
        private string strNoteType;

        /// <summary>
        /// Screen that OnKeyBackThis reopens; it also decides what OnKeyMenuThis does.
        /// </summary>
        public UIType m_yOpenType;

        /// <summary>
        /// 1 only for board ID 0 with child type 1, otherwise 0; passed to each slot together with
        /// the note type.
        /// </summary>
        private byte yGold=0;

        protected virtual void Start()
        {
            // Removing before adding keeps InitShow registered at most once on the shared
            // processor.
            Game.Instance().MessageProcessor.EvnOnGetSortInfo -= InitShow;
            Game.Instance().MessageProcessor.EvnOnGetSortInfo += InitShow;
        }

        protected void OnDestroy()
        {
            // Unsubscribing stops the shared message processor from calling into a destroyed list.
            Game.Instance().MessageProcessor.EvnOnGetSortInfo -= InitShow;
        }



        public void InitShow(NetPacket_GetSortInfo pkt)
        {
            // Holds a reference to the packet's list; all later paging and Envent lookups read
            // from it.
            friendList = pkt.m_sSortData.listSortInfo;

            nSortID = (int)pkt.m_sSortData.dwSortID;
            nChildType = pkt.m_sSortData.yChildType;
            countOfList = friendList.Count;

            yNoteType = pkt.m_sSortData.yNoteType;
            strNoteType = pkt.m_sSortData.strNoteName;

            page = 1;

            if (pkt.m_sSortData.dwSortID == 0 && pkt.m_sSortData.yChildType == 1)
            {
                yGold = 1;//金榜
            }
            else
            {
                yGold = 0;
            }

            // Slots are collected here only if OnEnable has not already done it; GetChild order
            // fixes which slot shows which entry.
            if (pageUnits == null)
            {
                pageUnits = new UISortDesInfo[grid.transform.childCount];
                for (int i = 0; i < grid.transform.childCount; i++)
                {
                    //将可以显示的预设放到持有的数组里
                    pageUnits[i] = grid.transform.GetChild(i).GetComponent<UISortDesInfo>();
                    // SetIndex writes the slot's position into its page-turn buttons, which hand
                    // it back to NextPage as index.
                    pageUnits[i].SetIndex(i);
                    pageUnits[i].Clear();
                }
            }

            for (int i = 0; i < grid.transform.childCount; i++)
            {
                // Every slot is cleared before refilling, so entries from an earlier board do not
                // stay on slots past the new count.
                pageUnits[i].Clear();
            }

            // Ceiling division with at least one page: 12 entries over 5 slots gives 11/5+1 = 3;
            // an empty list gives -1/5 = 0, plus 1, so 1 page. Requires grid to have at least one
            // child.
            totalPages = (countOfList - 1) / pageUnits.Length + 1;
            //每页可以显示的个数
            int num = countOfList;
            // The first page fills at most one slot per entry: 3 entries fill slots 0 to 2 only.
            if (num > pageUnits.Length)
            {
                num = pageUnits.Length;
            }

            for (int i = 0; i < num; i++)
            {
                // SetPageIndex receives the entry's position in the whole list, equal to the slot
                // index here because this is page 1.
                pageUnits[i].SetPageIndex(i);
                pageUnits[i].SetNoteType(yNoteType, strNoteType, yGold);
                pageUnits[i].Activity(friendList[i]);
            }

            if (pkt.m_nMyPlace == -1)
            {
                myPlace.text = "未入榜";
            }
            else
            {
                // The place is treated as zero-based and incremented in the packet itself before
                // display, so place 0 shows as "1".
                pkt.m_nMyPlace++;
                myPlace.text = string.Empty + pkt.m_nMyPlace;
            }

            labTitle.text = pkt.m_sSortData.strSortName;

            ShowPage();
        }

        protected void OnEnable()
        {
            // Same collection as in InitShow, so the slots exist and are blank before the first
            // packet arrives.
            if (pageUnits == null)
            {
                pageUnits = new UISortDesInfo[grid.transform.childCount];
                for (int i = 0; i < grid.transform.childCount; i++)
                {
                    //将可以显示的预设放到持有的数组里
                    pageUnits[i] = grid.transform.GetChild(i).GetComponent<UISortDesInfo>();
                    pageUnits[i].SetIndex(i);
                    pageUnits[i].Clear();
                }
            }
        }
        /// <summary>
        /// 展示第page页
        /// </summary>
        protected void ShowPage()
        {
            // For page 2 of 3 the label reads "(2/3)".
            showPage.text = "(" + page + "/" + totalPages + ")";

            // Arrows are made transparent with alpha 0 rather than deactivated; with a single page
            // both are hidden.
            if (page == totalPages)
            {
                if (RightOrDown != null)
                {
                    RightOrDown.alpha = 0;
                }
            }
            else
            {
                if (RightOrDown != null)
                {
                    RightOrDown.alpha = 1;
                }
            }

            if (page == 1)
            {
                if (LeftOrUp != null)
                {
                    LeftOrUp.alpha = 0;
                }
            }
            else
            {
                if (LeftOrUp != null)
                {
                    LeftOrUp.alpha = 1;
                }
            }
        }

        /// <summary>
        /// 下一页
        /// </summary>
        public bool NextPage(int index)
        {
            // Returns false without changing anything when already on the last page.
            if (page >= totalPages)
            {
                return false;
            }

            page++;
            // Last page may be partial: 12 entries, 5 slots, page 3 fills slots 0 and 1 with
            // entries 10 and 11, clears slots 2 to 4, and id becomes 1.
            if (page == totalPages)
            {
                int num = 0;
                for (int i = (page - 1) * pageUnits.Length; i < countOfList; i++)
                {
                    pageUnits[num].SetPageIndex(i);
                    pageUnits[num].SetNoteType(yNoteType, strNoteType, yGold);
                    pageUnits[num].Activity(friendList[i]);
                    num++;
                }

                int id = num - 1;
                for (int i = num; i < pageUnits.Length; i++)
                {
                    pageUnits[i].Clear();
                }

                // If the slot whose button turned the page has just been cleared, selection moves
                // to the last filled slot's selectObj so focus does not stay on a hidden slot.
                if (pageUnits[index].contains.activeInHierarchy == false)
                {
                    if (id >= 0)
                    {
                        StartCoroutine(SelectObject(pageUnits[id].selectObj));
                    }
                }
            }
            else
            {
                int num = 0;
                // Pages before the last are full: page 2 of 3 with 5 slots shows entries 5 to 9.
                for (int i = (page - 1) * pageUnits.Length; i < pageUnits.Length * page; i++)
                {
                    pageUnits[num].SetPageIndex(i);
                    pageUnits[num].SetNoteType(yNoteType, strNoteType, yGold);
                    pageUnits[num].Activity(friendList[i]);
                    num++;
                }
            }
            ShowPage();
            return true;
        }
        /// <summary>
        /// 上一页
        /// </summary>
        public bool PreviousPage()
        {
            // Returns false without changing anything on page 1.
            if (page <= 1)
            {
                return false;
            }


            page--;
            int num1 = 0;
            // The page reached going back is never the last, so it is full and every slot is
            // refilled, including ones the last page cleared; back to page 1 shows entries 0 to 4.
            for (int i = (page - 1) * pageUnits.Length; i < pageUnits.Length * page; i++)
            {

                pageUnits[num1].SetPageIndex(i);
                pageUnits[num1].SetNoteType(yNoteType, strNoteType, yGold);
                pageUnits[num1].Activity(friendList[i]);
                num1++;
            }

            ShowPage();
            return true;
        }

        /// <summary>
        /// 高亮翻页后的第一个物体
        /// </summary>
        /// <param name="Obj"></param>
        /// <returns></returns>
        protected IEnumerator SelectObject(GameObject Obj)
        {
            // Reassigns the selection on each fixed update, setting UICamera to the controller
            // scheme each time, until UICamera reports Obj selected or Obj is gone; a null Obj
            // ends at once.
            while (Obj != null && UICamera.selectedObject != Obj)
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;
                UICamera.selectedObject = Obj;
                yield return new WaitForFixedUpdate();
            }
        }




        /// <summary>
        /// 消息处理对应ui界面之后调用
        /// </summary>
        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            // Closes this board and reopens the screen stored in m_yOpenType.
            Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType.UIT_SortInfo, m_yOpenType);
        }

        /// <summary>
        /// 消息处理对应ui界面之后调用
        /// </summary>
        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            // When opened from the game result screen, menu behaves like back; from anywhere else
            // it only closes this board.
            if (m_yOpenType == UIType.UIT_GameResult)
            {
                Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType.UIT_SortInfo, m_yOpenType);
            }
            else
            {
                Game.Instance().UIManager.Controller.CloseUI(UIType.UIT_SortInfo);
            }
        }

        /// <summary>
        /// 消息事件处理
        /// </summary>
        /// <param name="idx">事件序号</param>
        public override void Envent(UIEventIndex idx)
        {
            // Events are ignored while this screen is not the one in use.
            if (usingThis == false)
            {
                return;
            }

            // Uses the numeric value of idx as the slot offset: page 2, 5 slots and value 3 give
            // entry 8; a value past the list end returns.
            int index = (page - 1) * pageUnits.Length + (int)idx;
            if (index >= friendList.Count)
            {
                return;
            }

            string strName = friendList[index].strPlayerName;
            string icon = friendList[index].strGiftIcon;
            string url = friendList[index].strImageUrl;

            // Only button-click events 1 to 5 open a board; other events are looked up and then
            // dropped.
            if (idx == UIEventIndex.UIEI_ButtonClicked_1 || idx == UIEventIndex.UIEI_ButtonClicked_2
                || idx == UIEventIndex.UIEI_ButtonClicked_3
                || idx == UIEventIndex.UIEI_ButtonClicked_4
                 || idx == UIEventIndex.UIEI_ButtonClicked_5)
            {
                //打开信息界面
                Game.Instance().UIManager.Controller.CloseUI(UIType.UIT_SortInfo);
                // The board gets the entry's player name, gift icon and image url, with
                // UIT_SortInfo passed as the screen type.
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_ViewBoard, new UI_ViewBoard_Parameter(strName, icon, null, true, true, false, false, UIType.UIT_SortInfo,url));
            }
        }
    }

}
