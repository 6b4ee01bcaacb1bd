// The game server stand-in, shop state: the item prototypes and shop goods (Data/items.txt, Data/goods.txt) and each account's wallets.
using System;
using System.Collections.Generic;
using System.Globalization;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public class ItemDef
    {
        public uint ID;
        public string Guid;
        public string Name;
        public string Desc;
        public string Icon;
        public byte Wallet;
        public byte Classify;
        public bool Stackable;
        public uint MaxStack;
        public bool CanUse;
        public bool DisableAbandon;
        public bool DecCountAfterUse;
        public uint RequireLevel;
        public uint SellPrice;
        public uint BuyPrice;
    }

    public class ShopGoodsDef
    {
        public uint ID;
        public ItemDef Item;
        public uint Price;
        public uint DiscountedPrice;
        public byte MoneyType;
        public uint PageType;
        public bool Hot;
        public uint Sex;
        public uint GoodsType;
        public uint ClothesID;
        public int Category;
        public string Icon;
        public string Name;
        public string Desc;
        public uint DailyLimit;
        public string Parameter;

        /// <summary>
        /// What one costs: the discounted price when there is one.
        /// </summary>
        public uint UnitPrice
        {
            get { return DiscountedPrice > 0 ? DiscountedPrice : Price; }
        }
    }

    /// <summary>
    /// One filled slot of a wallet.
    /// </summary>
    public class WalletSlot
    {
        public uint Slot;
        public ItemDef Item;
        public uint Count;
    }

    public partial class Account
    {
        /// <summary>
        /// Wallet type (0 own clothes, 1 companion clothes, 2 backpack) -> its filled slots.
        /// </summary>
        public Dictionary<byte, List<WalletSlot>> Wallets = new Dictionary<byte, List<WalletSlot>>();

        /// <summary>
        /// Goods id -> how many were bought today (for the goods with a daily limit).
        /// </summary>
        public Dictionary<uint, uint> BoughtToday = new Dictionary<uint, uint>();

        /// <summary>
        /// The day BoughtToday counts (a new day starts it again).
        /// </summary>
        public DateTime BoughtDay = DateTime.Today;

        public List<WalletSlot> Wallet(byte type)
        {
            List<WalletSlot> wallet;
            if (!Wallets.TryGetValue(type, out wallet))
            {
                wallet = new List<WalletSlot>();
                Wallets[type] = wallet;
            }
            return wallet;
        }

        /// <summary>
        /// Whether a wallet holds goods of the item with this require level (clothes: the dress id).
        /// </summary>
        public bool OwnsClothes(byte wallet, uint clothesID)
        {
            return Wallet(wallet).Exists(s => s.Item.RequireLevel == clothesID);
        }
    }

    public partial class ServerData
    {
        /// <summary>
        /// Slots of a wallet, as the client's ZSWallet holds them (slots 0..99).
        /// </summary>
        public const int WalletCapacity = 100;

        /// <summary>
        /// Goods per holo-map shop page (the UIT_HoloMap_Shop view has as many rows).
        /// </summary>
        public const int ShopPageSize = 4;

        /// <summary>
        /// Goods per wallet page when the client asks with no count (ZSWallet pages of 20).
        /// </summary>
        public const int WalletPageSize = 20;

        private List<ItemDef> items;
        private List<ShopGoodsDef> goods;

        public List<ItemDef> Items
        {
            get
            {
                LoadShop();
                return items;
            }
        }

        public List<ShopGoodsDef> Goods
        {
            get
            {
                LoadShop();
                return goods;
            }
        }

        public ItemDef FindItem(uint id)
        {
            return Items.Find(i => i.ID == id);
        }

        public ShopGoodsDef FindGoods(uint id)
        {
            return Goods.Find(g => g.ID == id);
        }

        private void LoadShop()
        {
            if (goods != null)
            {
                return;
            }
            items = new List<ItemDef>();
            foreach (string[] f in Records("items.txt"))
            {
                ItemDef i = new ItemDef();
                i.ID = ToUInt(f[0]);
                i.Guid = f[1];
                i.Name = f[2];
                i.Desc = f[3];
                i.Icon = f[4];
                i.Wallet = (byte)ToUInt(f[5]);
                i.Classify = (byte)ToUInt(f[6]);
                i.Stackable = f[7] == "1";
                i.MaxStack = Math.Max(1u, ToUInt(f[8]));
                i.CanUse = f[9] == "1";
                i.DisableAbandon = f[10] == "1";
                i.DecCountAfterUse = f[11] == "1";
                i.RequireLevel = ToUInt(f[12]);
                i.SellPrice = ToUInt(f[13]);
                i.BuyPrice = ToUInt(f[14]);
                items.Add(i);
            }
            goods = new List<ShopGoodsDef>();
            foreach (string[] f in Records("goods.txt"))
            {
                ShopGoodsDef g = new ShopGoodsDef();
                g.ID = ToUInt(f[0]);
                g.Item = items.Find(i => i.ID == ToUInt(f[1]));
                g.Price = ToUInt(f[2]);
                g.DiscountedPrice = ToUInt(f[3]);
                g.MoneyType = (byte)ToUInt(f[4]);
                g.PageType = ToUInt(f[5]);
                g.Hot = f[6] == "1";
                g.Sex = ToUInt(f[7]);
                g.GoodsType = ToUInt(f[8]);
                g.ClothesID = ToUInt(f[9]);
                g.Category = int.Parse(f[10], CultureInfo.InvariantCulture);
                g.Icon = f[11];
                g.Name = f[12];
                g.Desc = f[13];
                g.DailyLimit = ToUInt(f[14]);
                g.Parameter = f.Length > 15 ? f[15] : string.Empty;
                goods.Add(g);
            }
        }
    }
}
