/*
 * Shows daily tasks a page at a time in the fixed rows found under grid, with arrows and a
 * "(page/total)" label. Refresh reloads the task data, recomputes the page count and always
 * returns to page 1. It runs on enable and whenever the daily-task manager reports progress, a
 * subscription held from Start to OnDestroy. NextPage and PreviousPage then refill the same rows
 * from the cached task array and clear unused rows on the last page.
 */
using UnityEngine;
using System;
using System.Collections;
using GarviTor.Manager;
using GarviTor.UI;
using System.Collections.Generic;

namespace GarviTor.UI
{
    public class UITaskList : UIBase
    {
        public GameObject grid;
        public UISprite LeftOrUp;
        public UISprite RightOrDown;

        public UILabel showPage;
        /// <summary>
        /// Built once, on the first Refresh, from grid's children in order; every page reuses these
        /// rows.
        /// </summary>
        protected UITaskInfo[] pageUnits;
        protected int totalPages;
        protected int page;
        private List<Net.SDailyTaskInfoBase> arrayTaskData;

        void Start()
        {
            Game.Instance().DailyTaskManager.EvnUpdateDailyTaskProcess += HandleUpdateDailyTaskProcess;
        }

        void OnDestroy()
        {
            Game.Instance().DailyTaskManager.EvnUpdateDailyTaskProcess -= HandleUpdateDailyTaskProcess;
        }

        //进度刷新
        void HandleUpdateDailyTaskProcess()
        {
            Refresh(1);
        }

        void Refresh(int nPage)
        {
            if (pageUnits == null)
            {
                // The grid's child count fixes the number of rows per page, so changing the grid's
                // children changes the paging.
                pageUnits = new UITaskInfo[grid.transform.childCount];

                for (int i = 0; i < grid.transform.childCount; i++)
                {
                    pageUnits[i] = grid.transform.GetChild(i).GetComponent<UITaskInfo>();
                    pageUnits[i].SetIndex(i);
                    pageUnits[i].Clear();
                }
            }

            arrayTaskData = Game.Instance().DailyTaskManager.DailyTaskData;

            // Ceiling division: 12 tasks over 5 rows give 11/5+1 = 3 pages, and 10 tasks give 2.
            // With no tasks and more than one row, -1/5 truncates to 0, which gives 1 page.
            totalPages = (arrayTaskData.Count-1)/(pageUnits.Length) + 1;

            int j = 0;
            // Only the first page is filled here; the rows past the tasks are cleared.
            foreach (Net.SDailyTaskInfoBase taskData in arrayTaskData)
            {
                //数量
                string TextTask = string.Format("{0}/{1}", taskData.m_vDailyTaskName.Count, taskData.nCount);

                // Row j receives the description, the total gold as text, a string of
                // m_vDailyTaskName.Count over nCount, and the icon, in that order.
                pageUnits[j++].Activity(taskData.strDesc, Convert.ToString(taskData.nTotalGold), TextTask, taskData.strIcon);
                if (j >= pageUnits.Length)
                {
                    break;
                }
            }
            for (int k = j; k < pageUnits.Length; k++)
            {
                pageUnits[k].Clear();
            }

            // Any refresh jumps back to page 1, including a progress update that arrives while
            // another page is shown.
            page = 1;
            ShowPage();
        }

        protected void OnEnable()
        {
            Refresh(1);
        }

        protected void ShowPage()
        {
            showPage.text = "(" + page + "/" + totalPages +")";

            if (page == totalPages)
            {
                if (RightOrDown != null)
                    RightOrDown.alpha = 0.0f;
            }
            else
            {
                if (RightOrDown != null)
                    RightOrDown.alpha = 1.0f;
            }
            if (page == 1)
            {
                if (LeftOrUp != null)
                    LeftOrUp.alpha = 0.0f;
            }
            else
            {
                if (LeftOrUp != null)
                    LeftOrUp.alpha = 1.0f;
            }
        }

        public bool NextPage(int index)
        {
            if (page >= totalPages)
            {
                return false;
            }

            page++;

            // Only the last page can be partial, so only it needs a bounded fill and clearing of
            // the leftover rows.
            if (page == totalPages)
            {
                int j = 0;
                // With 12 tasks over 5 rows, moving to page 3 fills rows 0-1 from tasks 10-11,
                // clears rows 2-4 and sets back to 1.
                for (int i = ((page - 1) * pageUnits.Length); i < arrayTaskData.Count; i++)
                {
                    //数量
                    string TextTask = string.Format("{0}/{1}", arrayTaskData[i].m_vDailyTaskName.Count, arrayTaskData[i].nCount);

                    pageUnits[j].Activity(arrayTaskData[i].strDesc, Convert.ToString(arrayTaskData[i].nTotalGold), TextTask,  arrayTaskData[i].strIcon);

                    j++;
                }

                int back = j - 1;

                for (int k = j; k < pageUnits.Length; k++)
                {
                    pageUnits[k].Clear();
                }

                // index is the row the caller had focused. If that row is no longer active after
                // clearing, focus moves to the last filled row; if no row was filled, focus stays
                // put.
                if (pageUnits[index].contains.activeInHierarchy == false)
                    if (back >= 0)
                        StartCoroutine(SelectObject(pageUnits[back].selectObj));
            }
            else
            {
                int j = 0;
                // Every page before the last is full, so exactly pageUnits.Length tasks are read,
                // starting at (page-1)*Length.
                for (int i = ((page - 1) * pageUnits.Length); i < (pageUnits.Length * page); i++)
                {
                    //数量
                    string TextTask = string.Format("{0}/{1}", arrayTaskData[i].m_vDailyTaskName.Count, arrayTaskData[i].nCount);

                    pageUnits[j].Activity(arrayTaskData[i].strDesc, Convert.ToString(arrayTaskData[i].nTotalGold), TextTask, arrayTaskData[i].strIcon);                   

                    j++;
                }
            }
            ShowPage();

            return true;
        }

        public bool PreviousPage()
        {
            if (page <= 1)
            {
                return false;
            }

            page--;

            int j = 0;
            // Going back always lands on a full page, so no rows need clearing. With 5 rows, going
            // from page 2 to page 1 redraws tasks 0-4.
            for (int i = ((page - 1) * pageUnits.Length); i < (pageUnits.Length * page); i++)
            {
                //数量
                string TextTask = string.Format("{0}/{1}", arrayTaskData[i].m_vDailyTaskName.Count, arrayTaskData[i].nCount);

                pageUnits[j].Activity(arrayTaskData[i].strDesc, Convert.ToString(arrayTaskData[i].nTotalGold), TextTask ,arrayTaskData[i].strIcon);
                j++;
            }

            ShowPage();
            return true;
        }

        protected IEnumerator SelectObject(GameObject Obj)
        {
            // Reassigns the selection in controller mode on every fixed update until it holds, and
            // stops early if the target is destroyed.
            while (Obj != null && UICamera.selectedObject != Obj)
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;
                UICamera.selectedObject = Obj;
                yield return new WaitForFixedUpdate();
            }
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            // Back closes this UI and opens the main menu, while the menu key below only closes
            // it.
            Game.Instance().UIManager.Controller.CloseThisOpenNextUI(this.UIType, UIType.UIT_MainMenuCtrl, null, null);
        }
        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            Game.Instance().UIManager.Controller.CloseUI(this.UIType);
        }



        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                // Button 1 opens the login-task UI without closing this one.
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_LoginTask, null, null);
            }
        }
    }
}
