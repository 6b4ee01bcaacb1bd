/*
 * Holds client-side goods for three wallets and for shop pages, fed by MessageProcessor events.
 * StoreGoodsManager keeps a fixed array where index 0 is the equip wallet, 1 the maid-equip wallet
 * and 2 the backpack. Each of its handlers drops packets that name an index of 3 or more.
 * ShopGoodsManger sends page and buy requests and relays each page reply to EvnOnUpdateShopItems.
 * Start and InitStoreGoods must run before packets arrive, since they create the wallets and shop
 * data the handlers use.
 */
namespace GarviTor.Manager
{
    using UnityEngine;
    using System.Collections.Generic;
    using GarviTor.UI;
    using GarviTor.Net;
    using GarviTor.Common;

    public class StoreGoodsManager
    {
        /// <summary>
        /// Entries stay null until Start fills them.
        /// </summary>
        public GarviTor.Common.ZSWallet[] m_sWallet = new ZSWallet[3];

        public StoreGoodsManager()
        {
        }

        //更新包裹物品
        public void Start()
        {
            m_sWallet[0] = new GarviTor.Common.ZSWallet();
            m_sWallet[1] = new GarviTor.Common.ZSWallet();
            m_sWallet[2] = new GarviTor.Common.ZSWallet();

            m_sWallet[0].Init(WalletClassify.WalletClassify_Equip);
            m_sWallet[1].Init(WalletClassify.WalletClassify_MaidEquip);
            m_sWallet[2].Init(WalletClassify.WalletClassify_Backpack);

            Game.Instance().MessageProcessor.EvnOnReceiveWalletNum += new MessageProcessor.Delegate_OnReceiveWalletNum(HandleOnReceiveWalletNum);
            Game.Instance().MessageProcessor.EvnOnAskBackPackRt += new MessageProcessor.Delegate_OnAskBackPackRt(HandleOnAskBackPackRt);

            Game.Instance().MessageProcessor.EvnOnWalletSlotChanged += new MessageProcessor.Delegate_OnWalletSlotChanged(HandOnWalletSlotChanged);
            Game.Instance().MessageProcessor.EvnSynchWallet += new MessageProcessor.Delegate_OnSynchWallet(HandleOnAskBackPackRt);
            Game.Instance().MessageProcessor.EvnWalletSortMerge += new MessageProcessor.Delegate_OnWalletSortMerge(HandleOnSortMerge);         
        }

        /// <summary>
        /// nValue names a wallet: the backpack redraws its current page from local data, while
        /// wallets 0 and 1 request that page from the server again.
        /// </summary>
        public void HandleOnSortMerge(int nValue)
        {
            if (nValue >= 3)
            {
                return;
            }
            if (nValue == 2)
            {
                UpdataBackPage(m_sWallet[nValue].m_nCurPage, (byte)nValue);
            }
            else
            {
                m_sWallet[nValue].AskPageByIndex(m_sWallet[nValue].m_nCurPage);
            }

        }

        /// <summary>
        /// Puts one goods entry at its slot and counts it in the total. It then sends the wallet's
        /// whole m_vGoods, not a page, to listeners.
        /// </summary>
        public void HandOnWalletSlotChanged(NetPacket_WalletSlotChanged pkt)
        {
            if (pkt.btWallet >= 3)
            {
                return;
            }
            ZSGoods good = new ZSGoods();
            good._init(pkt.goods);
            m_sWallet[pkt.btWallet].AddItem((int)pkt.goods.nSlot, good);
            m_sWallet[pkt.btWallet].m_nTotalGoodsNum++;
            if (m_sWallet[pkt.btWallet].EvnOnUpdateAllItems != null)
            {
                m_sWallet[pkt.btWallet].EvnOnUpdateAllItems(m_sWallet[pkt.btWallet].m_vGoods, m_sWallet[pkt.btWallet].m_nCurPage, m_sWallet[pkt.btWallet].m_nTotalGoodsNum);
            }

        }

        /// <summary>
        /// Gets the goods for nPage from the wallet and raises the update with that page and the
        /// stored total.
        /// </summary>
        public void UpdataBackPage(int nPage, byte yWallet)
        {
            if (yWallet >= 3)
            {
                return;
            }
            List<ZSGoods> list = new List<ZSGoods>();
            m_sWallet[yWallet].GetPageGoods(nPage, list);
            if (m_sWallet[yWallet].EvnOnUpdateAllItems != null)
            {
                m_sWallet[yWallet].EvnOnUpdateAllItems(list, nPage, m_sWallet[yWallet].m_nTotalGoodsNum);
            }
        }

        /// <summary>
        /// Serves both the backpack reply and wallet sync. Wallets 0 and 1 are emptied before a
        /// non-empty packet is applied. The backpack is not cleared, so earlier items stay beside
        /// the new ones added by slot. An empty packet keeps the items but still takes the total
        /// and page from the packet.
        /// </summary>
        public void HandleOnAskBackPackRt(NetPacket_WalletSynchClient pkt)
        {
            if (pkt.btWallet >= 3)
            {
                return;
            }
            if (pkt.nCount != 0 && pkt.btWallet != 2)
            {
                m_sWallet[pkt.btWallet].DelAllItem();
            }
            for (uint i = 0; i < pkt.nCount; ++i)
            {
                ZSGoods good = new ZSGoods();
                good._init(pkt.goods[i]);
                m_sWallet[pkt.btWallet].AddItem((int)pkt.goods[i].nSlot, good);
            }
            m_sWallet[pkt.btWallet].m_nTotalGoodsNum = pkt.nTotalGoodsNum;
            m_sWallet[pkt.btWallet].m_nCurPage = pkt.m_nCurPage;
            if (m_sWallet[pkt.btWallet].EvnOnUpdateAllItems != null)
            {
                m_sWallet[pkt.btWallet].EvnOnUpdateAllItems(m_sWallet[pkt.btWallet].m_vGoods, m_sWallet[pkt.btWallet].m_nCurPage, m_sWallet[pkt.btWallet].m_nTotalGoodsNum);
            }
        }

        /// <summary>
        /// A negative slot clears the wallet and zeroes its total; a count of 0 removes that slot
        /// and lowers the total by one; any other count sets the stack size at that slot. No update
        /// event is raised here.
        /// </summary>
        public void HandleOnReceiveWalletNum(byte btBuddy, byte btWallet, byte btInfoNum, int nSlot, uint nNumber)
        {
            if (btWallet >= 3)
            {
                return;
            }
            if (nSlot < 0)
            {
                m_sWallet[btWallet].DelAllItem();
                m_sWallet[btWallet].m_nTotalGoodsNum = 0;
            }
            else if (nNumber == 0)
            {
                m_sWallet[btWallet].DelSlot(nSlot);
                m_sWallet[btWallet].m_nTotalGoodsNum--;
            }
            else
            {
                m_sWallet[btWallet].SetItemStackDurable(nSlot, nNumber);
            }
        }
    }
}

namespace GarviTor.Manager
{


    using UnityEngine;
    using System.Collections.Generic;
    using GarviTor.UI;
    using GarviTor.Net;
    using GarviTor.Common;

    public class ShopGoodsManger
    {
        public delegate void Delegate_UpdateShopItems(List<StoreGoodsAttribute> list, int type, int page, int totalNum);
        /// <summary>
        /// A public delegate field rather than an event, so any caller can assign it and replace
        /// earlier subscribers.
        /// </summary>
        public Delegate_UpdateShopItems EvnOnUpdateShopItems;

        public ZSStoreGoodsData m_sStoreGoods;

        public byte m_yPageType;

        public int m_nCurPage;

        public int m_nTotalGoodsNum;
        public ShopGoodsManger()
        {
        }


        /// <summary>
        /// Resets paging state and subscribes the page and buy replies; calling it again adds
        /// duplicate subscriptions.
        /// </summary>
        public void InitStoreGoods()
        {
            m_nCurPage = 0;
            m_yPageType = 0;
            m_nTotalGoodsNum = 0;
            m_sStoreGoods = new ZSStoreGoodsData();


            Game.Instance().MessageProcessor.EvnOnAskShopGoodsRt += new MessageProcessor.Delegate_OnAskShopGoodsRt(HandleOnAskShopGoodsRt);
            Game.Instance().MessageProcessor.EvnOnBuyShopGoodsRt += new MessageProcessor.Delegate_OnBuyShopStoreGoodsRt(HandleOnBuyStoreGoods);
        }

        public void HandleOnAskShopGoodsRt(NetPacket_AskShopGoodsRt pkt)
        {
            // Stores the packet's goods list and paging values, then forwards them unchanged to
            // EvnOnUpdateShopItems.
            m_sStoreGoods.mapGoods = pkt.mapGoods;
            m_yPageType = pkt.m_yPageType;
            m_nCurPage = pkt.m_nPageType;
            m_nTotalGoodsNum = pkt.m_nTotalGoodsNum;
            OnUpdataShopPage(m_sStoreGoods.mapGoods, m_yPageType, m_nCurPage, m_nTotalGoodsNum);
        }

        public void HandleOnBuyStoreGoods(NetPacket_StoreBuy pkt)
        {

        }

        /// <summary>
        /// Sends the request only; the page arrives later through HandleOnAskShopGoodsRt.
        /// </summary>
        public void AskShopPage(byte yPageType, int nPageIndex)
        {
            ShopPageGoods goods = new ShopPageGoods((ushort)NetPacketDef.StoreAskPageGoods);
            goods.m_nPageIndex = nPageIndex;
            goods.m_yPageType = yPageType;
            Game.Instance().SendPacket(goods);
        }

        public void OnUpdataShopPage(List<StoreGoodsAttribute> list, int type, int page, int totalNum)
        {
            if (EvnOnUpdateShopItems != null)
            {
                EvnOnUpdateShopItems(list, type, page, totalNum);
            }
        }

        /// <summary>
        /// Sends the purchase request; the reply is routed to HandleOnBuyStoreGoods.
        /// </summary>
        public void OnStoreBuy(uint nGoodsID, uint nBuyNum)
        {
            NetPacket_StoreBuy pkt = new NetPacket_StoreBuy((ushort)NetPacketDef.StoreBuy);
            pkt.nGoodsID = nGoodsID;
            pkt.nBuyNum = nBuyNum;
            Game.Instance().SendPacket(pkt);
        }
    }
}
