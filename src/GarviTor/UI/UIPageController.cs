/*
 * Splits listOfString into pages across the child UIPageUnit slots. Start, which OnEnable reruns,
 * gathers the slots once, derives totalPages, fills the first page and resets to page 1. NextPage
 * and PreviousPage move one page and refill the slots. ShowPage then updates the "(page/total)"
 * label and hides the arrow at either end by setting its alpha. countOfList and listOfString are
 * never set in this class, so they must hold the data before Start runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UIPageController : MonoBehaviour
    {
        public UISprite LeftOrUp;
        public UISprite RightOrDown;
        public UILabel showPage;

        protected int countOfList;
        protected UIPageUnit[] pageUnits;
        protected int totalPages;        //总页数
        protected int page;              //当前页数	
        protected List<string> listOfString;

        protected virtual void Start()
        {
            if (pageUnits == null)
            {
                pageUnits = new UIPageUnit[transform.childCount];
                for (int i = 0; i < transform.childCount; i++)
                {
                    pageUnits[i] = transform.GetChild(i).GetComponent<UIPageUnit>();
                    pageUnits[i].SetIndex(i);
                    pageUnits[i].Clear();
                }
            }
                       
            // Ceiling division: 13 items over 5 slots gives 12/5+1 = 3 pages, and 10 items gives
            // 9/5+1 = 2.
            totalPages = (countOfList - 1) / pageUnits.Length + 1;
            if (totalPages == 1)
            {
                // A single page fills only the first countOfList slots; the remaining slots keep
                // their current state.
                for (int i = 0; i < countOfList; i++)
                {
                    pageUnits[i].Activity(listOfString[i]);
                }
            }
            else
            {
                // With several pages the first page is full, so every slot takes the first
                // pageUnits.Length items.
                for (int i = 0; i < pageUnits.Length; i++)
                {
                    pageUnits[i].Activity(listOfString[i]);
                }
            }
            page = 1;
            ShowPage();                           
        }
        

        protected void OnEnable()
        {
            // Rerunning Start puts the view back on page 1 each time the object is enabled.
            Start();
        }

        protected void ShowPage()
        {            
            showPage.text = "(" + page + "/" + totalPages + ")";
            //左箭头UP，右箭头Down
            if (page == totalPages)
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
            
            if (page == 1)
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

        public bool NextPage(int index)
        {
            // Returns false at the last page so the caller knows nothing changed.
            if (page >= totalPages)
            {
                return false;
            }
            
            //直接显示下一页的数据
            page++;

            // 如果是最后一页，则需要清空未用到的数据
            // 总共用1到n-1页，第n页为剩余数据
            if (page == totalPages)
            {
                int j = 0;
                // The last page holds the remainder: with 13 items and 5 slots, page 3 puts items
                // 10 to 12 into slots 0 to 2, and slots 3 and 4 are cleared below.
                for (int i = (page - 1) * pageUnits.Length; i < countOfList; i++)
                {                    
                    pageUnits[j].Activity(listOfString[i]);
                    ++j;
                }

                int lastChildIndex = j-1;
                for (int i = j; i < pageUnits.Length; i++)
                {
                    pageUnits[i].Clear();
                }

                // If the slot that had focus is now hidden, focus moves to the last filled slot;
                // with index 4 in the example above, slot 2 is selected.
                if (!pageUnits[index].contains.activeInHierarchy && lastChildIndex>=0)
                {
                    StartCoroutine(SelectObject(pageUnits[lastChildIndex].selectObj));
                }
            }
            else
            {                
                int j = 0;
                // Middle pages are full, so item (page-1)*slots+j goes into slot j for every slot.
                for (int i = (page - 1) * pageUnits.Length; i < pageUnits.Length * page; i++)
                {                       
                    pageUnits[j].Activity(listOfString[i]);
                    ++j;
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
            // Moving back always lands on a full page, so every slot is refilled, which also
            // reshows slots that were cleared on the last page.
            for (int i = (page - 1) * pageUnits.Length; i < pageUnits.Length * page; i++)
            {                   
                pageUnits[j].Activity(listOfString[i]);
                ++j;
            }
            ShowPage();
            return true;
        }

        protected IEnumerator SelectObject(GameObject Obj)
        {
            // Reassigns the selection each fixed update until the UI camera keeps it, switching to
            // the controller scheme so the focus is driven by keys; a null target ends it
            // immediately.
            while (Obj != null && UICamera.selectedObject != Obj)
            {
                UICamera.currentScheme = UICamera.ControlScheme.Controller;
                UICamera.selectedObject = Obj;

                yield return new WaitForFixedUpdate();
            }
        }
    }
}
