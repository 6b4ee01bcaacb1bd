/*
 * Keeps a client-side list of goods for one wallet classify, each goods placed by slot number.
 * Swaps, slot deletions and stack changes notify EvnOnUpdateAllItems. Init should set the classify
 * before items are added or packets sent, because AddItem stamps it onto items and the query
 * methods write it into packets. Capacity is a fixed 100. SortAndMerge sends a packet and, for the
 * backpack only, merges stacks, sorts and renumbers slots locally.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Manager;
using GarviTor.Net;
using GarviTor.UI;

namespace GarviTor.Common
{
    public class ZSWallet
    {
        public delegate void Delegate_UpdateAllItems(List<ZSGoods> list, int page, UInt32 totalNum);

        /// <summary>
        /// Listeners receive the live m_vGoods list itself along with the current page and total
        /// count.
        /// </summary>
        public Delegate_UpdateAllItems EvnOnUpdateAllItems;

        private WalletClassify m_eClassify;
        public List<ZSGoods> m_vGoods = new List<ZSGoods>();
        public UInt32        m_nTotalGoodsNum;
        public int         m_nCurPage;

        #region privite vair
        /// <summary>
        /// Serves as both the exclusive upper bound for slot numbers and the maximum number of
        /// goods held.
        /// </summary>
        private UInt32 c_nDefaultBackpack = 100;
        #endregion

        public ZSWallet()
        {

            m_nTotalGoodsNum = 0;
            m_nCurPage = 0;
        }

        private WalletClassify Classify
        {
            get
            {
                return m_eClassify;
            }
        }

        /// <summary>
        /// Does nothing when the slot is 100 or more, the wallet is full, or the item is null. The
        /// item's wallet and slot are overwritten before the occupancy check, so an item refused
        /// because the slot is taken still has those fields changed. No event is raised.
        /// </summary>
        public void AddItem(int nSlot, ZSGoods pItem)
        {
            if (!IsValiadSlot(nSlot))
                return;

            if (IsWalletFull())
                return;

            if (pItem != null)
            {
                pItem.m_eWallet = m_eClassify;
                pItem.m_nSlot = nSlot;
            }
            else
            {
                return;
            }

            if (m_vGoods.FindIndex(s => s.m_nSlot == nSlot) == -1)
            {
                m_vGoods.Add(pItem);
            }
        }

        /// <summary>
        /// Pages hold 20 slots, so page 2 covers slots 40 to 59.
        /// </summary>
        public void GetPageGoods(int nPage, List<ZSGoods> list)
        {
            // Appends to the caller's list without clearing it, and returns goods in slot order
            // within the page.
            int nBegin = nPage * 20;
            int nEnd = (nPage + 1) * 20;

            for (int i = nBegin; i < nEnd; ++i)
            {
                // FindIndex returns the first match, so if two goods share a slot, only the
                // earlier one is returned.
                int nIndex = m_vGoods.FindIndex(s => (s.m_nSlot == i));
                if (nIndex != -1)
                {
                    list.Add(m_vGoods[nIndex]);
                }
            }
        }

        /// <summary>
        /// Matches by strguid, counting the stack size for stackable goods and 1 for each other
        /// item. For example, two stackable goods of the same guid holding 3 and 4 count as 7, so
        /// nNum 5 returns true. A nNum of 0 or less is always satisfied.
        /// </summary>
        public bool IsHaveGood(String strItemGUID, int nNum)
        {
            int nHave = 0;
            for (int i = 0; i < m_vGoods.Count; ++i)
            {
                ZSGoods pGoods = m_vGoods[i];
                if (pGoods == null)
                    continue;

                if (pGoods.m_sPrototype.strguid != strItemGUID)
                    continue;

                if (pGoods.m_sPrototype.bStackEnable)
                {
                    nHave += pGoods.m_nStackDurable;
                }
                else
                    ++nHave;
            }

            return nHave >= nNum;
        }

        public bool IsWalletFull()
        {
            return m_vGoods.Count >= c_nDefaultBackpack;
        }

        /// <summary>
        /// Checks only the upper bound, so negative slot numbers pass.
        /// </summary>
        public bool IsValiadSlot(int nSlot)
        {
            if (nSlot >= c_nDefaultBackpack)
                return false;
            return true;
        }

        /// <summary>
        /// Both slots are looked up before either moves, so the goods in each end in the other.
        /// </summary>
        public bool SwapItem(int nSlot1, int nSlot2)
        {
            // An occupied slot swapped with an empty one simply moves its goods. Swapping two
            // empty valid slots still returns true and raises the event.
            if ((!IsValiadSlot(nSlot1)) || (!IsValiadSlot(nSlot2)))
                return false;

            ZSGoods goods2 = m_vGoods.Find(s => s.m_nSlot == nSlot2);
            if (m_vGoods.FindIndex(s => s.m_nSlot == nSlot1) != -1)
            {
                m_vGoods.Find(s => s.m_nSlot == nSlot1).m_nSlot = nSlot2;
            }
            if (goods2 != null)
            {
                goods2.m_nSlot = nSlot1;
            }

            if (EvnOnUpdateAllItems != null)
            {
                EvnOnUpdateAllItems(m_vGoods, m_nCurPage, m_nTotalGoodsNum);
            }

            return true;
        }

        /// <summary>
        /// Unlike DelSlot, this raises no update event.
        /// </summary>
        public void DelAllItem()
        {
            m_vGoods.Clear();
        }

        public void DelSlot(int nSlot)
        {
            // Removes every goods entry on that slot and raises the event even when nothing was
            // removed.
            m_vGoods.RemoveAll(s => s.m_nSlot == nSlot);

            if (EvnOnUpdateAllItems != null)
            {
                EvnOnUpdateAllItems(m_vGoods, m_nCurPage, m_nTotalGoodsNum);
            }
        }

        /// <summary>
        /// Reorders the list only. m_nSlot values stay as they were until SortAndMerge renumbers
        /// them.
        /// </summary>
        public void SortWallet()
        {
            m_vGoods.Sort(new GoodsCompare());
        }

        /// <summary>
        /// For each stackable entry that is neither full nor empty, pulls counts from later entries
        /// with the same nID until it is full. With a maximum of 10 and stacks of 7, 5 and 4: the
        /// first takes 3 and becomes 10, leaving 2; then the second takes all 4 from the third and
        /// becomes 6; the emptied third is removed.
        /// </summary>
        public void MergeWallet()
        {
            for (int i = 0; i < m_vGoods.Count; ++i)
            {
                ZSGoods pCurGoods = m_vGoods[i];
                if (pCurGoods == null)
                    continue;
                if (!pCurGoods.m_sPrototype.bStackEnable)
                    continue;
                // The count is cast to uint for the comparison, so a negative count turns huge and
                // that entry is skipped.
                if ((uint)pCurGoods.m_nStackDurable >= pCurGoods.m_sPrototype.nMaxStackDurable)
                    continue;
                if (pCurGoods.m_nStackDurable == 0)
                    continue;

                int nCanStackCount = (int)(pCurGoods.m_sPrototype.nMaxStackDurable - pCurGoods.m_nStackDurable);

                for (int j = i + 1; j < m_vGoods.Count; ++j)
                {
                    ZSGoods pNextGoods = m_vGoods[j];
                    if (pNextGoods == null)
                        continue;
                    if (pNextGoods.m_sPrototype.nID != pCurGoods.m_sPrototype.nID)
                        continue;
                    if (pNextGoods.m_nStackDurable >= pNextGoods.m_sPrototype.nMaxStackDurable)
                        continue;
                    if (pNextGoods.m_nStackDurable == 0)
                        continue;

                    nCanStackCount = Mathf.Min(nCanStackCount, pNextGoods.m_nStackDurable);
                    pCurGoods.m_nStackDurable += nCanStackCount;
                    pNextGoods.m_nStackDurable -= nCanStackCount;
                    // Recomputing the room after each transfer keeps later matches from
                    // overfilling the current stack. Once the room reaches 0, further transfers
                    // move nothing.
                    nCanStackCount = (int)(pCurGoods.m_sPrototype.nMaxStackDurable - pCurGoods.m_nStackDurable);
                }
            }

            // Only stackable entries at zero are dropped. Non-stackable entries stay whatever
            // their count.
            m_vGoods.RemoveAll(s => (s.m_sPrototype.bStackEnable && s.m_nStackDurable == 0));
        }

        public void SortAndMerge()
        {
            // The packet is sent for every classify. The local merge, sort and renumbering happen
            // only for the backpack.
            NetPacket_Int def = new NetPacket_Int((ushort)NetPacketDef.WalletSortMerge);
            def.nValue = (int)m_eClassify;

            Game.Instance().SendPacket(def);

            if (m_eClassify == WalletClassify.WalletClassify_Backpack)
            {
                MergeWallet();
                SortWallet();

                // Renumbering gives slots 0 to Count minus 1 in sorted order. For example, three
                // goods end in slots 0, 1 and 2.
                for (int k = 0; k < m_vGoods.Count; ++k)
                {
                    m_vGoods[k].m_nSlot = k;
                }
            }
        }

        /// <summary>
        /// Writes nType into m_nPage. Unlike QueryOnePage, it leaves countPerPage at the packet's
        /// default.
        /// </summary>
        public void AskPageByIndex(int nType)
        {
            NetPacket_AskBackPackPage def = new NetPacket_AskBackPackPage((ushort)NetPacketDef.WalletAskPage);

            def.m_yPackType = (byte)m_eClassify;
            def.m_nPage = nType;

            Game.Instance().SendPacket(def);
        }

        public void QueryOnePage(int nPageIndex, int nCountPerPage)
        {
            NetPacket_AskBackPackPage def = new NetPacket_AskBackPackPage((ushort)NetPacketDef.WalletAskPage);

            def.m_yPackType = (byte)m_eClassify;
            def.m_nPage = nPageIndex;
            def.countPerPage = nCountPerPage;

            Game.Instance().SendPacket(def);
        }

        /// <summary>
        /// Returns false without raising the event when no goods entry has that slot. The uint
        /// value is cast to int when stored.
        /// </summary>
        public bool SetItemStackDurable(int nSlot, UInt32 nStackDurable)
        {
            if (m_vGoods.FindIndex(s => s.m_nSlot == nSlot) == -1)
            {
                return false;
            }

            m_vGoods.Find(s => s.m_nSlot == nSlot).m_nStackDurable = (int)nStackDurable;

            if (EvnOnUpdateAllItems != null)
            {
                EvnOnUpdateAllItems(m_vGoods, m_nCurPage, m_nTotalGoodsNum);
            }

            return true;
        }

        /// <summary>
        /// Sets the classify that AddItem and the packet methods use. It does not clear existing
        /// goods.
        /// </summary>
        public void Init(WalletClassify eClassify)
        {
            m_eClassify = eClassify;
        }
    }
}
