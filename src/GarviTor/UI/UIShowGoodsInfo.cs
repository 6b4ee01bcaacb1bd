/*
 * Detail popup for a store item. GetGoodsInfo fills the icon, name, description, price and
 * currency sprite, and it also keeps the item and the object that opened the popup. Clicking the
 * popup calls Back on that object's UIEvent_BuyItem, so GetGoodsInfo must run first.
 */
using UnityEngine;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.Unit;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UIShowGoodsInfo : MonoBehaviour
    {
        public UISprite mIcon;
        public UILabel mName;
        public UILabel mDescription;
        public UILabel mPrice;
        public GameObject lastSelect;
        public StoreGoodsAttribute mGoodsInfo;

        public UIAtlas atlas_DaoJu;
        public UIAtlas atlas_Maid;
        public UISprite moneyType;

        public void GetGoodsInfo(StoreGoodsAttribute goodsInfo,GameObject obj)
        {
            // Page 1 uses the item atlas and page 0 the maid atlas. Any other page keeps whatever
            // atlas the icon already had.
            if (goodsInfo.nStorePageId == 1u)
                mIcon.atlas = atlas_DaoJu;
            else if (goodsInfo.nStorePageId == 0u)
                mIcon.atlas = atlas_Maid;
            mIcon.spriteName = goodsInfo.strIconPath;
            // The name label shows the item's strguid field followed by a full-width colon.
            mName.text = goodsInfo.strguid + "：";
            mDescription.text = goodsInfo.strDescription;
            // The price label shows nGoodsOldPrice; the empty-string concatenation converts it to
            // text.
            mPrice.text = string.Empty + goodsInfo.nGoodsOldPrice;
            mGoodsInfo = goodsInfo;

            lastSelect = obj;

            //1=钻石；0=基乐币
            if (goodsInfo.yMoneyType == 1)//钻石
                moneyType.spriteName = "UI_Common_TuBiao_JiLeZuan";
            else//基乐币
                moneyType.spriteName = "UI_Common_TuBiao_JiLeBi";
        }

        void OnClick()
        {
            lastSelect.GetComponent<UIEvent_BuyItem>().Back();
        }
    }
}
