/*
 * ItemAttribute holds an item prototype. ZSGoods pairs a prototype with the wallet, slot and stack
 * count of one held item. _init builds a fresh ItemAttribute from a GoodsNetDefine. It converts
 * each flag to a bool by comparing it with 1 and copies the other values as they are.
 */
using System;
using GarviTor.Net;

namespace GarviTor.Common
{
    public class ItemAttribute
    {
        public UInt32 nID;
        public String strguid;
        public String strName;
        public UInt32 nLevel;
        public UInt32 nRequireLevel;
        public UInt32 nRequireProf;
        public byte eSlot;
        public byte eClassify;
        public byte eWallet;
        public UInt32 nValidSecs;
        public String strDesc;
        public String strIconPath;
        public UInt32 nSellPrice;
        public UInt32 nBuyPrice;
        public bool bStackEnable;
        public bool bDecCountAfterUse;
        public bool bDeleteOnZeroStack;
        public bool bDisableSale;
        public bool bDisableAbandon;
        public UInt32 nMaxStackDurable;
        public bool bCanUse;
        public String strActFile;

        public ItemAttribute()
        {
            Clear();
        }

        /// <summary>
        /// Starts a prototype with restrictive defaults: stacking off, a maximum stack of 1, sale
        /// and abandon disabled, use decrementing the count, and deletion at zero stack.
        /// </summary>
        public void Clear()
        {
            strName = String.Empty;
            nID = 0;
            strguid = String.Empty;
            nLevel = 0;
            nRequireLevel = 0;
            nRequireProf = 0;
            eSlot = 0;
            eClassify = 0;
            eWallet = 2;
            nValidSecs = 0;
            strDesc = String.Empty;
            strIconPath = String.Empty;
            nSellPrice = 0;
            nBuyPrice = 0;
            bStackEnable = false;
            bDecCountAfterUse = true;
            bDeleteOnZeroStack = true;
            bDisableSale = true;
            bDisableAbandon = true;
            nMaxStackDurable = 1;
            strActFile = String.Empty;
            bCanUse = false;
        }
    }
    public class ZSGoods
    {
        public WalletClassify m_eWallet;
        public int m_nSlot;
        public int m_nStackDurable;
        /// <summary>
        /// Stays null until _init runs. ZSWallet reads m_sPrototype fields directly, so goods added
        /// there need _init first.
        /// </summary>
        public ItemAttribute    m_sPrototype;

        public ZSGoods()
        {
			m_eWallet = WalletClassify.WalletClassify_Backpack;
			m_nSlot = 0;
			m_nStackDurable = 0;
        }

        /// <summary>
        /// Replaces m_sPrototype with a new object on every call. It does not touch m_eWallet or
        /// m_nSlot. nValidSecs and strActFile are not copied, so they keep Clear's values of 0 and
        /// an empty string.
        /// </summary>
        public void _init(GoodsNetDefine def)
        {
            m_nStackDurable = (int)def.nStackDurable;
            m_sPrototype = new ItemAttribute();
			m_sPrototype.nID = def.nID;
			m_sPrototype.strguid = def.strguid;
			m_sPrototype.strName = def.strName;
			m_sPrototype.nLevel = def.nLevel;
			m_sPrototype.nRequireLevel = def.nRequireLevel;
			m_sPrototype.nRequireProf = def.nRequireProf;
			m_sPrototype.eSlot = def.eSlot;
			m_sPrototype.eClassify = def.eClassify;
			m_sPrototype.eWallet = def.eWallet;
			m_sPrototype.strDesc = def.strDesc;
			m_sPrototype.strIconPath = def.strIconPath;
			m_sPrototype.nSellPrice = def.nSellPrice;
			m_sPrototype.nBuyPrice = def.nBuyPrice;
			// Only exactly 1 becomes true. Any other value, such as 2, becomes false.
			m_sPrototype.bStackEnable = (def.bStackEnable == 1);
			m_sPrototype.bDecCountAfterUse = (def.bDecCountAfterUse == 1);
			m_sPrototype.bDeleteOnZeroStack = (def.bDeleteOnZeroStack == 1);
			m_sPrototype.bDisableSale = (def.bDisableSale == 1);
			m_sPrototype.bDisableAbandon = (def.bDisableAbandon == 1);
			m_sPrototype.nMaxStackDurable = def.nMaxStackDurable;
			m_sPrototype.bCanUse = (def.bCanUse == 1);
        }
    }
}
