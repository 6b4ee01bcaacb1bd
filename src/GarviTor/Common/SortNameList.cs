/*
 * Plain data holders for ranked lists. SortDataDefine names one sort entry by ID, child type and
 * title, and SortDataListDefine groups such entries under its own ID and title. OneSortData holds
 * one list's header fields together with its SortDataBase rows, each row being two numbers and
 * some display strings. Constructors give zero and empty defaults.
 */
using System;
using System.Collections.Generic;

namespace GarviTor.Common
{

    public class SortDataDefine
    {
        public uint dwSortID;
        public byte yChildType;
        public string strSortTitle;
        public SortDataDefine()
        {
            dwSortID = 0;
            yChildType = 0;
            strSortTitle = String.Empty;
        }
    }

    public class SortDataListDefine
    {
        public uint dwSortID;//cid服务器确定
        public string strSortTitle;

        public List<SortDataDefine> listSortDataDefine = new List<SortDataDefine>();

        public SortDataListDefine()
        {
            dwSortID = 0;
            strSortTitle = String.Empty;
            // The field initializer has already created the list, so this Clear finds it empty.
            listSortDataDefine.Clear();
        }
    }
    public class SortDataBase
    {
        public uint nValue1;
        public uint nValue2;
        public string strPlayerName;
        public string strGiftDec;
        public string strGiftIcon;
        public string strImageUrl;//头像url
        public SortDataBase()
        {
            nValue1 = 0;
            nValue2 = 0;
            strPlayerName = string.Empty;
            strGiftDec = string.Empty;
            strGiftIcon = string.Empty;
            strImageUrl = string.Empty;
        }
    }

    public class OneSortData
    {
        public uint dwSortID;
        public byte yChildType;

        public string strSortName;
        public string strNoteName;
        public byte yNoteType;
        public List<SortDataBase> listSortInfo = new List<SortDataBase>();

        public OneSortData()
        {
            Clear();
        }
        /// <summary>
        /// Private and called only from the constructor; it resets all six fields, so every new
        /// instance starts with an empty row list.
        /// </summary>
        void Clear()
        {
            strSortName = string.Empty;
            strNoteName = string.Empty;
            yNoteType = 0;
            dwSortID = 0;
            yChildType = 0;

            listSortInfo.Clear();
        }
    }
}
