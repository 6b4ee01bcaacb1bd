/*
 * Detail popup for an owned item. GetItemInfo fills the icon, name and description from the item's
 * prototype and keeps the item and the object that opened the popup. Clicking the popup calls Back
 * on that object's UIEvent_UseItem.
 */
using UnityEngine;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.Unit;
using GarviTor.Common;

namespace GarviTor.UI
{
    public class UIShowItemInfo : MonoBehaviour
    {
        public UISprite mIcon;
        public UILabel mName;
        public UILabel mDescription;
        public GameObject lastSelect;
        public ZSGoods mGoodsInfo;

        public UIAtlas atlas_DaoJu;
        public UIAtlas atlas_Maid;

        public void GetItemInfo(ZSGoods goodsInfo, GameObject obj)
        {
            // Backpack items use the item atlas and maid equipment the maid atlas. Items from
            // other wallets keep the icon's current atlas.
            if (goodsInfo.m_eWallet == WalletClassify.WalletClassify_Backpack)
                mIcon.atlas = atlas_DaoJu;
            else if (goodsInfo.m_eWallet == WalletClassify.WalletClassify_MaidEquip)
                mIcon.atlas = atlas_Maid;
            mIcon.spriteName = goodsInfo.m_sPrototype.strIconPath;
            mName.text = goodsInfo.m_sPrototype.strName + "：";
            mDescription.text = goodsInfo.m_sPrototype.strDesc;
            mGoodsInfo = goodsInfo;

            lastSelect = obj;
        }

        void OnClick()
        {
            // lastSelect is set only by GetItemInfo or in the Inspector, so clicking before either
            // has set it has no target.
            lastSelect.GetComponent<UIEvent_UseItem>().Back();
        }
    }
}
