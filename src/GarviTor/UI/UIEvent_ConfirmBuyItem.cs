/*
 * On click, asks the shop goods manager to buy m_nNum (default 1) of the goods that goodsInfo
 * holds.
 */
using UnityEngine;

namespace GarviTor.UI
{
    public class UIEvent_ConfirmBuyItem : MonoBehaviour
    {

        public UIShowGoodsInfo goodsInfo;
        public int m_nNum = 1;
        void OnClick()
        {
			Game.Instance().ShopGoodsManger.OnStoreBuy(goodsInfo.mGoodsInfo.nGoodsID, (uint)m_nNum);
        }
    }
}
