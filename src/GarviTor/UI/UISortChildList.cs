/*
 * Shows up to six sort-category entries. OpenUI takes the list from a UI_SortChild_Parameter,
 * clears every SortChildInfo under grid and fills the first entries with title, child type and
 * sort ID before showing uiRoot. Back closes this view and opens the UIT_Sort view. Menu closes
 * this view and then the sort view as well if that becomes current.
 */
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Common;
using GarviTor.UI;

/// <summary>
/// One entry row: Activity shows its content, writes the title and copies the child type and the
/// sort ID, cast to int; Clear hides it and blanks the title.
/// </summary>
public class SortChildInfo : MonoBehaviour
{
    public int nType;
    public int nSortID;
    public GameObject contains;
    public UILabel sortChildName;
    public bool isActivity;

    void Start()
    {
        if (contains == null)
        {
            contains = transform.GetChild(0).gameObject;
        }
    }

    public void Clear()
    {
        contains.SetActive(false);
        isActivity = false;
        sortChildName.text = string.Empty;
    }

    public void Activity(SortDataDefine ID)
    {
        contains.SetActive(true);            
        isActivity = true;
        sortChildName.text = ID.strSortTitle;
        nType = ID.yChildType;
        nSortID = (int)ID.dwSortID;
    }
}

namespace GarviTor.UI
{
    public class UI_SortChild_Parameter : UIParameterBase
    {
        public List<SortDataDefine> m_listSortDefine;

        public UI_SortChild_Parameter(List<SortDataDefine> listSortDefine)
        {
            m_listSortDefine = listSortDefine;
        }

    }  

    public class UISortChildList : UIBase
    {
        public GameObject grid;
        private int countOfList = 0;
        protected SortChildInfo[] pageUnits;
        private List<SortDataDefine> listSortDefine = new List<SortDataDefine>();

        public override void OpenUI(UIParameterBase parameter)
        {
            // The parameter must be a UI_SortChild_Parameter; its list is kept by reference, not
            // copied.
            UI_SortChild_Parameter uiparameter = parameter as UI_SortChild_Parameter;
            listSortDefine = uiparameter.m_listSortDefine;
            countOfList = listSortDefine.Count;
            // At most six entries are shown, so 9 definitions display the first 6; grid needs at
            // least that many children.
            if (countOfList > 6)
            {
                countOfList = 6;
            }
            // Slots are gathered once and reused on later opens.
            if (pageUnits == null)
            {
                pageUnits = new SortChildInfo[grid.transform.childCount];
                for (int i = 0; i < grid.transform.childCount; i++)
                {
                    pageUnits[i] = grid.transform.GetChild(i).GetComponent<SortChildInfo>();
                }
            }
            // Every slot is cleared first so rows from a longer earlier list don't remain; going
            // from 5 entries to 3 hides slots 3 and 4.
            for (int i = 0; i < grid.transform.childCount; i++)
            {
                pageUnits[i].Clear();
            }

            for (int i = 0; i < countOfList; i++)
            {
                pageUnits[i].Activity(listSortDefine[i]);
            }

            uiRoot.SetActive(true);
        }

        public override void ResetUI()
        {
            uiRoot.SetActive(false);
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_Sort);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            Game.Instance().UIManager.Controller.CloseUI(UIType);
            // After this view closes, a sort view that has become current is closed too, so the
            // menu key leaves both.
            if (Game.Instance().UIManager.Controller.CurrentUI.UIType == UIType.UIT_Sort)
            {
                Game.Instance().UIManager.Controller.CloseUI(UIType.UIT_Sort);
            }
        }
    }
}
