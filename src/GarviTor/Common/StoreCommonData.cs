/*
 * Plain data holders for a store. StoreGoodsAttribute describes one goods entry, with its prices,
 * page placement and UI fields. ZSStorePageInfo describes one page, and ZSStoreGoodsData groups
 * lists of both. Every constructor starts fields at zero, false or empty strings.
 */
using System;
using System.Collections.Generic;

namespace GarviTor.Common
{
    public class StoreGoodsAttribute
    {
        public uint nGoodsID;
        public uint nAttrItemID;
        public uint nGoodsOldPrice;
        public uint nStorePageId;
        public uint nGoodsIndex;
        public byte ePageIndex;
        // for UI use
        public String strIconPath;
        public String strguid;
        public String strDescription;
        public byte yMoneyType;
        public bool isHot;
        public uint nDiscountedPrice;
        public uint nHostSexType;
        public uint nGoodsType;
        public uint nGameObjectParameter;
        public bool isOwn;
        public String strParameter;

        /// <summary>
        /// Unlike the other two classes, this one has no Clear method, so resetting an entry means
        /// creating a new one.
        /// </summary>
        public StoreGoodsAttribute()
        {
            nGoodsID = 0;
            nAttrItemID = 0;
            nGoodsOldPrice = 0;
            nStorePageId = 0;
            nGoodsIndex = 0;
            ePageIndex = 0;
            strIconPath = String.Empty;
            strguid = String.Empty;
            strDescription = String.Empty;
            yMoneyType = 0;
            isHot = false;
            nDiscountedPrice = 0;
            nHostSexType = 0;
            nGoodsType = 0;
            nGameObjectParameter = 0;
            isOwn = false;
            strParameter = String.Empty;
        }
    }

    public class ZSStorePageInfo
    {
        public uint nPageIndex;
        public String strPageTitle;
        public uint nPageIconID;

        public ZSStorePageInfo()
        {
            Clear();
        }

        public void Clear()
        {
            nPageIndex = 0;
            strPageTitle = String.Empty;
            nPageIconID = 0;
        }
    };

    /// <summary>
    /// 页面及物品基础信息
    /// </summary>
    public class ZSStoreGoodsData
    {
        /// <summary>
        /// Both lists are created at declaration, so the Clear called from the constructor runs on
        /// empty lists that already exist. mapGoods is a plain List and offers no lookup by key.
        /// </summary>
        public List<ZSStorePageInfo> arrayPage = new List<ZSStorePageInfo>();
        public List<StoreGoodsAttribute> mapGoods = new List<StoreGoodsAttribute>();

        public ZSStoreGoodsData()
        {
            Clear();
        }

        public void Clear()
        {
            arrayPage.Clear();
            mapGoods.Clear();
        }
    }
}
