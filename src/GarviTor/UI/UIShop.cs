/*
 * Shows store goods one server page at a time in child UIGoodsInfo slots. Enabling resets to page
 * 1 and asks the shop manager for that page of category m_nType. NextPage and PreviousPage change
 * m_nPage first and then ask again, so the slots change only when HandleEvnOnUpdateShopItems
 * receives items of this type. The first reply after enabling sets totalPages from totalNum, and
 * later replies fill the slots only if their curPage matches the page now requested. The arrows
 * and the "(page/total)" label are refreshed after every reply of this type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UIShop : MonoBehaviour
    {
        public UISprite LeftOrUp;
        public UISprite RightOrDown;
        public UILabel showPage;
        /// <summary>
        /// Sent as a byte with each request and compared with the type of each reply, so several
        /// shop views can share one event.
        /// </summary>
        public int m_nType;          //荣誉、商城、积分
        private int countOfList = 0;
        private UIGoodsInfo[] pageUnits;
        private int totalPages;        //总页数
        private List<string> listOfString;

        /// <summary>
        /// Slot index passed to the last NextPage, used to decide whether focus must move when the
        /// last page leaves that slot empty.
        /// </summary>
        private int m_index;
        private int m_nPage = 1;    //当前页数
        /// <summary>
        /// Marks the next reply after enabling as the one that sets the page count.
        /// </summary>
        private bool firstTime = true;
        /// <summary>
        /// NextPage sets this true and PreviousPage sets it false; only true takes the last-page
        /// path that clears unused slots.
        /// </summary>
        private bool PreOrNext = true;  //true前一页，false下一页

        private void Start()
        {
            firstTime = true;
            // Removing before adding keeps a single handler if Start runs again.
            Game.Instance().ShopGoodsManger.EvnOnUpdateShopItems -= HandleEvnOnUpdateShopItems;
            Game.Instance().ShopGoodsManger.EvnOnUpdateShopItems += HandleEvnOnUpdateShopItems;
            // Slots are gathered once and cleared before their own Start, which UIGoodsInfo.Clear
            // allows for.
            if (pageUnits == null)
            {
                pageUnits = new UIGoodsInfo[transform.childCount];
                for (int i = 0; i < transform.childCount; i++)
                {
                    pageUnits[i] = transform.GetChild(i).GetComponent<UIGoodsInfo>();
                    pageUnits[i].SetIndex(i);
                    pageUnits[i].Clear();
                }
            }
        }

        private void OnDestroy()
        {
            Game.Instance().ShopGoodsManger.EvnOnUpdateShopItems -= HandleEvnOnUpdateShopItems;
        }

        private void OnEnable()
        {
            firstTime = true;
            m_nPage = 1;
            RequestSynchWallet();
        }

        private void RequestSynchWallet()
        {
            // The server page is zero-based, so m_nPage 1 requests page 0, and replies are matched
            // with m_nPage - 1 == curPage.
            Game.Instance().ShopGoodsManger.AskShopPage((byte)m_nType, m_nPage - 1);
        }

        public void NextPage(int index)
        {
            // totalPages stays 0 until the first reply, so NextPage does nothing before then
            // because 1 >= 0.
            if (m_nPage >= totalPages)
            {
                return;
            }
            // The page number advances before the reply arrives, so a reply for the old page no
            // longer matches and is ignored.
            m_nPage++;
            PreOrNext = true;
            m_index = index;
            RequestSynchWallet();
        }

        public void PreviousPage()
        {
            if (m_nPage <= 1)
            {
                return;
            }
            m_nPage--;
            PreOrNext = false;
            RequestSynchWallet();
        }

        private void ShowPage()
        {
            showPage.text = "(" + m_nPage + "/" + totalPages + ")";
            //左箭头UP，右箭头Down
            if (m_nPage == totalPages)
            {
                if (RightOrDown != null)
                {
                    RightOrDown.alpha = 0;
                }
            }
            else if (RightOrDown != null)
            {
                RightOrDown.alpha = 1;
            }

            if (m_nPage == 1)
            {
                if (LeftOrUp != null)
                {
                    LeftOrUp.alpha = 0;
                }
            }
            else if (LeftOrUp != null)
            {
                LeftOrUp.alpha = 1;
            }
        }

        protected IEnumerator SelectObject(GameObject Obj)
        {
            while (Obj != null && UICamera.selectedObject != Obj)
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;
                UICamera.selectedObject = Obj;

                yield return new WaitForFixedUpdate();
            }
        }

        void HandleEvnOnUpdateShopItems(List<StoreGoodsAttribute> list, int type, int curPage, int totalNum)
        {
            if (type == m_nType)
            {
                if (firstTime)
                {
                    countOfList = totalNum;
                    // Same ceiling division as elsewhere: 7 goods over 4 slots gives 6/4+1 = 2
                    // pages.
                    totalPages = (countOfList - 1) / pageUnits.Length + 1;
                    if (totalPages == 1)
                    {
                        for (int i = 0; i < list.Count; i++)
                        {
                            pageUnits[i].Activity(list[i]);
                        }
                    }
                    else
                    {
                        // A multi-page first reply fills every slot only if it is for the current
                        // page, reading pageUnits.Length entries from the list.
                        if (m_nPage - 1 == curPage)
                        {
                            for (int i = 0; i < pageUnits.Length; i++)
                            {
                                pageUnits[i].Activity(list[i]);
                            }
                        }
                    }
                    // The flag is cleared even when the page did not match, so the page count is
                    // taken from the first reply only.
                    firstTime = false;
                }
                else
                {
                    // Replies for any other page leave the slots untouched, but ShowPage below
                    // still runs.
                    if (m_nPage - 1 == curPage)
                    {
                        if(PreOrNext)
                        {
                            // Moving forward onto the last page fills list.Count slots and clears
                            // the rest; with 4 slots and 3 goods, slot 3 is cleared, and if
                            // m_index was 3, focus moves to slot 2.
                            if(m_nPage == totalPages)
                            {
                                int i = 0;
                                for (; i < list.Count; i++)
                                {
                                    pageUnits[i].Activity(list[i]);
                                }

                                int lastChildIndex = i - 1;
                                for (int j = i; j < pageUnits.Length; j++)
                                {
                                    pageUnits[j].Clear();
                                }

                                if (!pageUnits[m_index].contains.activeInHierarchy && lastChildIndex >= 0)
                                {
                                    StartCoroutine(SelectObject(pageUnits[lastChildIndex].selectObj));
                                }
                            }
                            else
                            {
                                for (int i = 0; i < pageUnits.Length; i++)
                                {
                                    pageUnits[i].Activity(list[i]);
                                }
                            }
                        }
                        else
                        {
                            // Moving back always lands on a full page, so every slot is refilled.
                            for (int i = 0; i < pageUnits.Length; i++)
                            {
                                pageUnits[i].Activity(list[i]);
                            }
                        }
                       
                    }
                }
                ShowPage();
            }
        }
    }
}
