/*
 * Pages a fixed set of row components through a longer result list and keeps one row highlighted
 * for controller-style navigation. Rows call NextPage or PreviousPage from arrow keys. Those calls
 * record the target page and update type through RequestSynList. Results come back through
 * UpdateList, which fills the rows, picks the highlighted row and refreshes the page label and
 * arrow sprites. m_currentPage is set at request time, so UpdateList drops any answer for another
 * page, and m_strKeyword mirrors the keyword of the highlighted row, which row buttons also write
 * when they gain selection.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.UI
{
    public class UIList : MonoBehaviour
    {
        public ListType m_type = ListType.Unknown;
        /// <summary>
        /// Row slots; their count is the page size used in every request and in the page-count
        /// division, so the array must not be empty.
        /// </summary>
        public UIListUnit[] m_units;
        /// <summary>
        /// Not read in this class; UI_Achievement stores a category number here before requesting a
        /// fresh list.
        /// </summary>
        public uint m_dwData;
        /// <summary>
        /// Kind of the request in flight; UpdateList branches on it, and after an OpenList result
        /// it is reset to Unknown.
        /// </summary>
        private ListUpdateType m_updateType = ListUpdateType.Unknown;
        /// <summary>
        /// Hidden through alpha rather than deactivation; ShowPage shows each arrow only when a
        /// page exists in that direction.
        /// </summary>
        public UISprite m_spriteLeftOrUp;
        public UISprite m_spriteRightOrDown;
        public UILabel m_labelShowPage;
        [HideInInspector]
        public string m_strKeyword;
        /// <summary>
        /// Page count, computed only from OpenList and Delete results; it is zero until the first
        /// OpenList result, and while zero NextPage refuses to move because 0 + 1 &gt;= 0.
        /// </summary>
        private int m_totalPage;
        /// <summary>
        /// Zero-based page index, set when a page is requested rather than when its result arrives.
        /// </summary>
        private int m_currentPage;
        /// <summary>
        /// Row the user paged from; after a NextPage result the highlighted keyword is taken from
        /// the same row of the new page where it exists.
        /// </summary>
        private int m_nextPageIndex;

        /// <summary>
        /// Hides the arrows and label, so a re-enabled list shows none of them until its first
        /// accepted result calls ShowPage.
        /// </summary>
        private void OnDisable()
        {
            if (m_spriteLeftOrUp != null)
            {
                m_spriteLeftOrUp.alpha = 0f;
            }
            if (m_spriteRightOrDown != null)
            {
                m_spriteRightOrDown.alpha = 0f;
            }
            if (m_labelShowPage != null)
            {
                m_labelShowPage.alpha = 0f;
            }
        }

        public int CurrentPage
        {
            get { return m_currentPage; }
        }

        /// <summary>
        /// Returns the row whose button holds the UI selection, or null when no button of any row
        /// is selected; UI_Achievement anchors its details popup to this row.
        /// </summary>
        public GameObject CurrentSelectObject
        {
            get
            {
                foreach (UIListUnit unit in m_units)
                {
                    foreach (UIListButton button in unit.m_buttons)
                    {
                        if (UICamera.selectedObject == button.gameObject)
                        {
                            return unit.gameObject;
                        }
                        else
                        {
                            continue;
                        }
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// Gives each row its index and a back-reference to this list, starts every row cleared and
        /// hides the page indicators; Unity runs Awake before OnEnable, so the first request finds
        /// the rows wired up.
        /// </summary>
        protected virtual void Awake()
        {
            for (int i = 0; i < m_units.Length; ++i)
            {
                m_units[i].m_nIndex = i;
                m_units[i].m_list = this;
                m_units[i].Clear();
            }

            if (m_labelShowPage != null)
            {
                m_labelShowPage.alpha = 0f;
            }

            if (m_spriteLeftOrUp != null)
            {
                m_spriteLeftOrUp.alpha = 0f;
            }

            if (m_spriteRightOrDown != null)
            {
                m_spriteRightOrDown.alpha = 0f;
            }
        }

        /// <summary>
        /// Each time the list is enabled it starts again at page 0 with an OpenList request.
        /// </summary>
        protected virtual void OnEnable()
        {
            RequestSynList(ListUpdateType.OpenList, 0, m_units.Length);
        }

        /// <summary>
        /// Re-requests the page now shown as OpenList, so the page count is recomputed from the new
        /// total.
        /// </summary>
        public void RefreshList()
        {
            RequestSynList(ListUpdateType.OpenList, m_currentPage, m_units.Length);
        }

        /// <summary>
        /// This base version only records the update type and target page and does not read
        /// pageCount; passing Unknown is treated as a plain UpDate of the given page.
        /// </summary>
        public virtual void RequestSynList(ListUpdateType updateType, int currentPage, int pageCount)
        {
            if (updateType == ListUpdateType.Unknown)
            {
                m_updateType = ListUpdateType.UpDate;
            }
            else
            {
                m_updateType = updateType;
            }

            m_currentPage = currentPage;
        }

        /// <summary>
        /// index is the row the user paged from. Example: with 3 pages and page index 2 shown, 2 +
        /// 1 &gt;= 3, so nothing is requested.
        /// </summary>
        public void NextPage(int index)
        {
            if ((m_currentPage + 1) >= m_totalPage)
            {
                return;
            }

            int nextpageNo = m_currentPage + 1;
            m_nextPageIndex = index;

            RequestSynList(ListUpdateType.NextPage, nextpageNo, m_units.Length);
        }

        /// <summary>
        /// Nothing happens on page 0; otherwise the page before is requested as PreviousPage.
        /// </summary>
        public void PreviousPage()
        {
            if (m_currentPage <= 0)
            {
                return;
            }

            int previousPageNo = m_currentPage - 1;

            RequestSynList(ListUpdateType.PreviousPage, previousPageNo, m_units.Length);
        }

        private void ShowPage()
        {
            // Shows the page one-based: page index 1 of 3 reads (2/3).
            m_labelShowPage.text = "(" + (m_currentPage + 1) + "/" + m_totalPage + ")";
            m_labelShowPage.alpha = 1f;

            // The forward arrow is hidden only on the last page and the back arrow only on page 0,
            // so a single page hides both.
            if ((m_currentPage + 1) == m_totalPage)
            {
                if (m_spriteRightOrDown != null)
                {
                    m_spriteRightOrDown.alpha = 0f;
                }
            }
            else
            {
                if (m_spriteRightOrDown != null)
                {
                    m_spriteRightOrDown.alpha = 1f;
                }
            }

            if (0 == m_currentPage)
            {
                if (m_spriteLeftOrUp != null)
                {
                    m_spriteLeftOrUp.alpha = 0f;
                }
            }
            else
            {
                if (m_spriteLeftOrUp != null)
                {
                    m_spriteLeftOrUp.alpha = 1f;
                }
            }
        }

        /// <summary>
        /// Keeps assigning the selection at each fixed step until the UI selection really is Obj,
        /// switching the input scheme to controller each time; a null Obj ends it at once.
        /// </summary>
        protected IEnumerator SelectObject(GameObject Obj)
        {
            while (Obj != null && UICamera.selectedObject != Obj)
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;
                UICamera.selectedObject = Obj;
                yield return new WaitForFixedUpdate();
            }
        }

        /// <summary>
        /// Fills the units from one page of results. list holds this page's items and totalNum is
        /// the item count over all pages. Results are ignored for a null list, a negative page or a
        /// page other than the one last requested; a total of zero empties the rows.
        /// </summary>
        public virtual void UpdateList(UIListParameterBase list, int curPage, int totalNum = 0)
        {
            if (list == null || curPage < 0)
            {
                return;
            }

            // m_currentPage was set when the page was requested, so a result for any other page is
            // stale and is dropped before the rows are touched.
            if (m_currentPage != curPage)
            {
                return;
            }

            // Every row is cleared first; each branch then activates only the rows it has items
            // for.
            for (int i = 0; i < m_units.Length; ++i)
            {
                m_units[i].Clear();
            }

            if (m_updateType == ListUpdateType.OpenList)
            {
                // Ceiling of totalNum over the page size. Example: 12 items in 5 rows gives 11 / 5
                // + 1 = 3 pages, 10 items gives 2, and 0 items gives -1 / 5 + 1 = 1 because
                // integer division truncates toward zero.
                m_totalPage = (totalNum - 1) / m_units.Length + 1;

                // With a single page the result may hold fewer items than there are rows, so only
                // list.Count rows are filled.
                if (m_totalPage == 1)
                {
                    for (int i = 0; i < list.Count; ++i)
                    {
                        m_units[i].Activity(list.GetObject(i));
                    }
                }
                else
                {
                    if (m_currentPage == curPage)
                    {
                        // On a page that is not the last, every unit is filled; a short last page
                        // fills only the items that came back and the rest stay cleared.
                        for (int i = 0; i < m_units.Length && i < list.Count; ++i)
                        {
                            m_units[i].Activity(list.GetObject(i));
                        }
                    }
                }

                // The OpenList request ends here, and the highlighted keyword falls back to the
                // first row.
                m_updateType = ListUpdateType.Unknown;
                m_strKeyword = m_units[0].m_strKeyword;
            }
            else if (m_updateType == ListUpdateType.NextPage)
            {
                // The last page may be short: rows after the returned items are cleared, and
                // nextIndex is the last filled row.
                if ((m_currentPage + 1) == m_totalPage)
                {
                    int i = 0;
                    for (; i < list.Count; ++i)
                    {
                        m_units[i].Activity(list.GetObject(i));
                    }

                    int nextIndex = i - 1;

                    for (; i < m_units.Length; ++i)
                    {
                        m_units[i].Clear();
                    }

                    // If the last filled row is not the row the user paged from, focus moves to
                    // that row's first button. Example: 5 rows, paging from row 4 onto a last page
                    // of 2 items gives nextIndex 1, so row 1 is selected. An empty result gives
                    // nextIndex -1, and neither branch runs.
                    if (nextIndex != m_nextPageIndex && nextIndex >= 0)
                    {
                        m_strKeyword = m_units[nextIndex].m_strKeyword;
                        StartCoroutine(SelectObject(m_units[nextIndex].m_buttons[0].gameObject));
                    }
                    else if (nextIndex == m_nextPageIndex)
                    {
                        m_strKeyword = m_units[m_nextPageIndex].m_strKeyword;
                    }
                }
                else
                {
                    // A page before the last is treated as full, so every row is filled and the
                    // keyword comes from the row the user paged from.
                    for (int i = 0; i < m_units.Length; ++i)
                    {
                        m_units[i].Activity(list.GetObject(i));
                    }
                    m_strKeyword = m_units[m_nextPageIndex].m_strKeyword;
                }
            }
            else if (m_updateType == ListUpdateType.PreviousPage)
            {
                // Paging back is treated as landing on a full page, so every row is filled and the
                // first row's keyword is taken.
                for (int i = 0; i < m_units.Length; ++i)
                {
                    m_units[i].Activity(list.GetObject(i));
                }
                m_strKeyword = m_units[0].m_strKeyword;
            }
            else if (m_updateType == ListUpdateType.Delete)
            {
                // The total has changed, so the page count is recomputed before the rows are
                // filled.
                m_totalPage = (totalNum - 1) / m_units.Length + 1;
                for (int i = 0; i < list.Count; ++i)
                {
                    m_units[i].Activity(list.GetObject(i));
                }
                m_strKeyword = m_units[0].m_strKeyword;
            }
            else if (m_updateType == ListUpdateType.UpDate)
            {
                // An UpDate on the last page may find that page emptied.
                if ((m_currentPage + 1) == m_totalPage)
                {
                    if (list.Count <= 0)
                    {
                        // An emptied page after page 0 makes the list request the page before it
                        // as Delete and skip ShowPage until that result arrives. Example: page
                        // index 2 of 3 returns no items, so page index 1 is requested and its
                        // result recomputes the total. On page 0 an empty result leaves every row
                        // cleared.
                        if (m_currentPage > 0)
                        {
                            int curpage = (m_currentPage - 1);
                            RequestSynList(ListUpdateType.Delete, curpage, m_units.Length);
                            return;
                        }
                    }
                    else
                    {
                        int i = 0;
                        for (; i < list.Count; ++i)
                        {
                            m_units[i].Activity(list.GetObject(i));
                        }
                        for (; i < m_units.Length; ++i)
                        {
                            m_units[i].Clear();
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < m_units.Length; ++i)
                    {
                        m_units[i].Activity(list.GetObject(i));
                    }
                }
                // After any UpDate the first row becomes the highlighted one, and its first button
                // is selected.
                m_strKeyword = m_units[0].m_strKeyword;
                StartCoroutine(SelectObject(m_units[0].m_buttons[0].gameObject));
            }

            // Each branch that did not return refreshes the page label and arrows.
            ShowPage();
        }
    }
}
