// The game server stand-in, shop and wallets: shop pages, the front page, the shop room's clothes pages, buying, wallet pages, use/discard, sort and merge, outfit changes.
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// UIShop (holo-map shop): one page of the goods of a page type, ServerData.ShopPageSize
        /// a page. The reply's second field is the page index (StoreManager reads it as the page).
        /// </summary>
        [Handles(NetPacketDef.StoreAskPageGoods)]
        private void OnStoreAskPageGoods(ClientSession session, SerialStream body)
        {
            ShopPageGoods request = new ShopPageGoods();
            request.OnRead(body);
            if (session.Account == null)
            {
                return;
            }
            List<ShopGoodsDef> all = World.Data.Goods.FindAll(g => g.PageType == request.m_yPageType);
            int first = Math.Max(0, request.m_nPageIndex) * ServerData.ShopPageSize;
            List<ShopGoodsDef> page = first < all.Count ? all.GetRange(first, Math.Min(ServerData.ShopPageSize, all.Count - first)) : new List<ShopGoodsDef>();
            SerialStream reply = Wire.NewBody().Byte(request.m_yPageType).Int(request.m_nPageIndex).Int(all.Count).Int(page.Count);
            foreach (ShopGoodsDef g in page)
            {
                reply.Goods(g, session.Account);
            }
            session.Send(NetPacketDef.StoreAskPageGoods, reply);
        }

        /// <summary>
        /// UI_Shop_FrontPage: the goods for a sex (goods type 0xFF = all types; a count of 0 = all
        /// of them, else one page; hot / sale 1 = only those).
        /// </summary>
        [Handles(NetPacketDef.ShopInfoRequest)]
        private void OnShopInfo(ClientSession session, SerialStream body)
        {
            if (session.Account == null)
            {
                return;
            }
            byte sex = 0, goodsType = 0, hot = 0, sale = 0;
            uint pageIndex = 0, perPage = 0;
            body.value_serial(ref sex, false);
            body.value_serial(ref goodsType, false);
            body.value_serial(ref pageIndex, false);
            body.value_serial(ref perPage, false);
            body.value_serial(ref hot, false);
            body.value_serial(ref sale, false);
            List<ShopGoodsDef> all = World.Data.Goods.FindAll(g => g.Sex == sex
                && (goodsType == 0xFF || g.GoodsType == goodsType)
                && (hot != 1 || g.Hot) && (sale != 1 || g.DiscountedPrice > 0));
            SendGoodsList(session, NetPacketDef.ShopInfoResponse, all, pageIndex, perPage, 0, -1, -1);
        }

        /// <summary>
        /// UI_Shop_Room: one page of clothes of a category for the player (goods type 0) or the
        /// companion (1). In the shop (room type 0) every such goods, "own" = bought; in the
        /// dressing room (1) the catalogue's free clothes and the bought ones, "own" = worn. A default goods id moves the
        /// reply to its category and page.
        /// </summary>
        [Handles(NetPacketDef.ShopGoodsClothesInfoRequest)]
        private void OnShopGoodsClothesInfo(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            byte sex = 0;
            uint pageIndex = 0, perPage = 0, category = 0, roomType = 0, goodsType = 0;
            int defaultGoods = -1;
            body.value_serial(ref sex, false);
            body.value_serial(ref pageIndex, false);
            body.value_serial(ref perPage, false);
            body.value_serial(ref category, false);
            body.value_serial(ref roomType, false);
            body.value_serial(ref goodsType, false);
            body.value_serial(ref defaultGoods, false);
            int selectedCategory = -1;
            ShopGoodsDef wanted = defaultGoods >= 0 ? World.Data.FindGoods((uint)defaultGoods) : null;
            if (wanted != null && wanted.Category >= 0)
            {
                category = (uint)wanted.Category;
                selectedCategory = wanted.Category;
            }
            byte wallet = goodsType == 1 ? (byte)1 : (byte)0;
            Account account = session.Account;
            List<ShopGoodsDef> all = World.Data.Goods.FindAll(g => g.ClothesID != 0 && g.Sex == sex && g.GoodsType == goodsType
                && g.Category == (int)category && (roomType == 0 || account.OwnsClothes(wallet, g.ClothesID)));
            if (roomType == 1)
            {
                // The dressing room also holds the free clothes of the catalogue (those offered
                // when the role was created); the companion wears the woman's.
                uint dressSex = sex == 1 ? 2u : 1u;
                all.InsertRange(0, World.Data.Dress.FindAll(d => d.uCreateVisible == 1 && d.nSexTypeID == dressSex && d.nPartID == category)
                    .ConvertAll(d => FreeClothes(d, sex, goodsType)));
            }
            if (wanted != null && selectedCategory >= 0 && perPage > 0)
            {
                int at = all.IndexOf(wanted);
                pageIndex = at >= 0 ? (uint)at / perPage : pageIndex;
            }
            else
            {
                wanted = null;
            }
            SendGoodsList(session, NetPacketDef.ShopGoodsClothesInfoResponse, all, pageIndex, perPage, roomType,
                wanted != null ? (int)wanted.ID : -1, selectedCategory, roomType == 1 ? goodsType : 2u);
        }

        private static ShopGoodsDef FreeClothes(CharacterDressInfo d, uint sex, uint goodsType)
        {
            ShopGoodsDef g = new ShopGoodsDef();
            g.ClothesID = d.nDressID;
            g.Category = (int)d.nPartID;
            g.Icon = d.strIcon;
            g.Name = d.strElementName;
            g.Desc = string.Empty;
            g.Sex = sex;
            g.GoodsType = goodsType;
            g.Parameter = d.strBindPart;
            return g;
        }

        private void SendGoodsList(ClientSession session, NetPacketDef id, List<ShopGoodsDef> all, uint pageIndex, uint perPage,
            uint roomType, int selectedGoods, int selectedCategory, uint wornBy = 2)
        {
            List<ShopGoodsDef> page = all;
            if (perPage > 0)
            {
                int first = (int)(pageIndex * perPage);
                page = first < all.Count ? all.GetRange(first, (int)Math.Min(perPage, all.Count - first)) : new List<ShopGoodsDef>();
            }
            SerialStream reply = Wire.NewBody().UInt((uint)all.Count).UInt(pageIndex).UInt(roomType).Int(page.Count);
            reply.Int(selectedGoods).Int(selectedCategory);
            foreach (ShopGoodsDef g in page)
            {
                reply.Goods(g, session.Account, wornBy == 0 ? session.Character : wornBy == 1 ? World.MaidOf(session.Account) : null);
            }
            session.Send(id, reply);
        }

        /// <summary>
        /// Buying: the price (discounted if there is a discount) times the count is taken from the
        /// money (money type 0) or the gold (1), the goods go in the item's wallet (stacked onto
        /// stacks of the same item first), the client gets the slot changes and its new balance,
        /// then the purchase state. Clothes already owned are refused as no count left.
        /// </summary>
        [Handles(NetPacketDef.StoreBuy)]
        private void OnStoreBuy(ClientSession session, SerialStream body)
        {
            NetPacket_StoreBuy request = new NetPacket_StoreBuy();
            request.OnRead(body);
            Account account = session.Account;
            if (account == null)
            {
                return;
            }
            ShopGoodsDef goods = World.Data.FindGoods(request.nGoodsID);
            if (account.BoughtDay != DateTime.Today)
            {
                account.BoughtToday.Clear();
                account.BoughtDay = DateTime.Today;
            }
            uint bought = 0;
            if (goods != null)
            {
                account.BoughtToday.TryGetValue(goods.ID, out bought);
            }
            NetPacket_StoreBuy.StoreBuyState state = BuyState(account, goods, request.nBuyNum, bought);
            if (state == NetPacket_StoreBuy.StoreBuyState.SBS_Succ)
            {
                int cost = (int)(goods.UnitPrice * request.nBuyNum);
                if (goods.MoneyType == 0)
                {
                    account.Money -= cost;
                }
                else
                {
                    account.Gold -= cost;
                }
                bought += request.nBuyNum;
                account.BoughtToday[goods.ID] = bought;
                PutInWallet(session, goods.Item, request.nBuyNum);
                SendRoleProperty(session);
            }
            NetPacket_StoreBuy reply = new NetPacket_StoreBuy((ushort)NetPacketDef.StoreBuy);
            reply.nGoodsID = request.nGoodsID;
            reply.nStoreBuyState = (uint)state;
            reply.nValidBuyCountTotal = goods != null ? goods.DailyLimit : 0;
            reply.nValidBuyCount = goods != null && goods.DailyLimit > 0 ? goods.DailyLimit - Math.Min(goods.DailyLimit, bought) : 0;
            reply.nBuyNum = request.nBuyNum;
            session.Send(reply);
        }

        private static NetPacket_StoreBuy.StoreBuyState BuyState(Account account, ShopGoodsDef goods, uint count, uint boughtToday)
        {
            if (goods == null || goods.Item == null)
            {
                return NetPacket_StoreBuy.StoreBuyState.SBS_NoGoods;
            }
            if (count == 0)
            {
                return NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughCount;
            }
            if (goods.ClothesID != 0 && account.OwnsClothes(goods.GoodsType == 1 ? (byte)1 : (byte)0, goods.ClothesID))
            {
                return NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughCount;
            }
            if (goods.DailyLimit > 0 && boughtToday + count > goods.DailyLimit)
            {
                return NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughCountToday;
            }
            long cost = (long)goods.UnitPrice * count;
            if (goods.MoneyType == 0 && cost > account.Money)
            {
                return NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughMoney;
            }
            if (goods.MoneyType != 0 && cost > account.Gold)
            {
                return NetPacket_StoreBuy.StoreBuyState.SBS_NoEnoughMoney_BD;
            }
            if (!HasRoom(account.Wallet(goods.Item.Wallet), goods.Item, count))
            {
                return NetPacket_StoreBuy.StoreBuyState.SBS_BagFull;
            }
            return NetPacket_StoreBuy.StoreBuyState.SBS_Succ;
        }

        private static bool HasRoom(List<WalletSlot> wallet, ItemDef item, uint count)
        {
            long room = (long)(ServerData.WalletCapacity - wallet.Count) * (item.Stackable ? item.MaxStack : 1u);
            if (item.Stackable)
            {
                foreach (WalletSlot s in wallet)
                {
                    if (s.Item == item)
                    {
                        room += item.MaxStack - Math.Min(item.MaxStack, s.Count);
                    }
                }
            }
            return room >= count;
        }

        /// <summary>
        /// Fills stacks of the same item (WalletSlotNumber), then the lowest free slots
        /// (WalletSlotChanged).
        /// </summary>
        internal void PutInWallet(ClientSession session, ItemDef item, uint count)
        {
            List<WalletSlot> wallet = session.Account.Wallet(item.Wallet);
            if (item.Stackable)
            {
                foreach (WalletSlot s in wallet)
                {
                    if (count > 0 && s.Item == item && s.Count < item.MaxStack)
                    {
                        uint add = Math.Min(count, item.MaxStack - s.Count);
                        s.Count += add;
                        count -= add;
                        SendSlotNumber(session, item.Wallet, s);
                    }
                }
            }
            while (count > 0 && wallet.Count < ServerData.WalletCapacity)
            {
                WalletSlot s = new WalletSlot();
                s.Item = item;
                s.Count = item.Stackable ? Math.Min(count, item.MaxStack) : 1u;
                s.Slot = 0;
                while (wallet.Exists(w => w.Slot == s.Slot))
                {
                    s.Slot++;
                }
                count -= s.Count;
                wallet.Add(s);
                wallet.Sort((a, b) => a.Slot.CompareTo(b.Slot));
                SerialStream changed = Wire.NewBody().Byte(0).Byte(item.Wallet).Byte((byte)ServerData.WalletCapacity).UInt(s.Slot);
                session.Send(NetPacketDef.WalletSlotChanged, changed.Slot(s, item.Wallet));
            }
        }

        private static void SendSlotNumber(ClientSession session, byte wallet, WalletSlot s)
        {
            NetPacket_WalletSlotNumber packet = new NetPacket_WalletSlotNumber((ushort)NetPacketDef.WalletSlotNumber);
            packet.btWallet = wallet;
            packet.btInfoNum = (byte)ServerData.WalletCapacity;
            packet.nSlot = (int)s.Slot;
            packet.nNumber = s.Count;
            session.Send(packet);
        }

        /// <summary>
        /// The whole of every wallet, as the game's server pushes it when the client enters:
        /// the backpack (paged by the client itself) in pieces of 20, the other wallets their
        /// first page (they ask for later pages). Each piece names page 0 as the wallet's current
        /// page, which ZSWallet keeps and passes with each later change of a slot.
        /// </summary>
        internal void SendWallets(ClientSession session)
        {
            for (byte type = 0; type < 3; type++)
            {
                List<WalletSlot> wallet = session.Account.Wallet(type);
                int pieces = type == 2 ? Math.Max(1, (wallet.Count + ServerData.WalletPageSize - 1) / ServerData.WalletPageSize) : 1;
                for (int p = 0; p < pieces; p++)
                {
                    SendWalletPage(session, NetPacketDef.WalletSynchClient, type, p, ServerData.WalletPageSize, 0);
                }
            }
        }

        private void SendWalletPage(ClientSession session, NetPacketDef id, byte type, int page, int perPage, int curPage)
        {
            List<WalletSlot> wallet = session.Account.Wallet(type);
            int first = Math.Max(0, page) * perPage;
            List<WalletSlot> part = first < wallet.Count ? wallet.GetRange(first, Math.Min(perPage, wallet.Count - first)) : new List<WalletSlot>();
            SerialStream reply = Wire.NewBody().Byte(0).Byte(type).UInt((uint)part.Count).UInt((uint)wallet.Count).Int(curPage);
            foreach (WalletSlot s in part)
            {
                reply.Slot(s, type);
            }
            session.Send(id, reply);
        }

        /// <summary>
        /// ZSWallet.AskPageByIndex / QueryOnePage: one page of a wallet (20 goods when no count
        /// is given; the reply holds at most 20).
        /// </summary>
        [Handles(NetPacketDef.WalletAskPage)]
        private void OnWalletAskPage(ClientSession session, SerialStream body)
        {
            NetPacket_AskBackPackPage request = new NetPacket_AskBackPackPage();
            request.OnRead(body);
            if (session.Account == null || request.m_yPackType >= 3)
            {
                return;
            }
            int perPage = request.countPerPage > 0 ? Math.Min(request.countPerPage, ServerData.WalletPageSize) : ServerData.WalletPageSize;
            SendWalletPage(session, NetPacketDef.WalletAskPage, request.m_yPackType, request.m_nPage, perPage, request.m_nPage);
        }

        /// <summary>
        /// UI_ItemDetail: use (way 2; one fewer when the item counts down on use) or discard
        /// (way 0; the whole slot) goods the item allows it for. The client hears the slot's new
        /// count (0 = gone) as WalletSlotNumber.
        /// </summary>
        [Handles(NetPacketDef.WalletUseGoods)]
        private void OnWalletUseGoods(ClientSession session, SerialStream body)
        {
            NetPacket_WalletUseGoods request = new NetPacket_WalletUseGoods();
            request.OnRead(body);
            if (session.Account == null || request.btWallet >= 3)
            {
                return;
            }
            List<WalletSlot> wallet = session.Account.Wallet(request.btWallet);
            WalletSlot s = wallet.Find(w => w.Slot == request.nSlot);
            if (s == null)
            {
                return;
            }
            if (request.btUseway == (byte)UseGoodWay.UGW_Use && s.Item.CanUse)
            {
                if (s.Item.DecCountAfterUse)
                {
                    s.Count--;
                }
            }
            else if (request.btUseway == (byte)UseGoodWay.UGW_None && s.Item.DisableAbandon)
            {
                s.Count = 0;
            }
            else
            {
                return;
            }
            if (s.Count == 0)
            {
                wallet.Remove(s);
            }
            SendSlotNumber(session, request.btWallet, s);
        }

        /// <summary>
        /// ZSWallet.SortAndMerge: the same merge and order the client does for its backpack
        /// (stacks of an item filled from later ones, then item id descending, stack ascending,
        /// slots renumbered 0..n-1); the reply names the wallet, and the client shows it again.
        /// </summary>
        [Handles(NetPacketDef.WalletSortMerge)]
        private void OnWalletSortMerge(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            if (session.Account == null || request.nValue < 0 || request.nValue >= 3)
            {
                return;
            }
            List<WalletSlot> wallet = session.Account.Wallet((byte)request.nValue);
            wallet.Sort((a, b) => a.Slot.CompareTo(b.Slot));
            for (int i = 0; i < wallet.Count; i++)
            {
                WalletSlot cur = wallet[i];
                for (int j = i + 1; j < wallet.Count && cur.Item.Stackable && cur.Count < cur.Item.MaxStack; j++)
                {
                    WalletSlot next = wallet[j];
                    if (next.Item == cur.Item && next.Count > 0)
                    {
                        uint move = Math.Min(cur.Item.MaxStack - cur.Count, next.Count);
                        cur.Count += move;
                        next.Count -= move;
                    }
                }
            }
            wallet.RemoveAll(w => w.Count == 0);
            wallet.Sort((a, b) => a.Item.ID != b.Item.ID ? b.Item.ID.CompareTo(a.Item.ID) : a.Count.CompareTo(b.Count));
            for (int i = 0; i < wallet.Count; i++)
            {
                wallet[i].Slot = (uint)i;
            }
            NetPacket_Int reply = new NetPacket_Int((ushort)NetPacketDef.WalletSortMerge);
            reply.nValue = request.nValue;
            session.Send(reply);
        }

        /// <summary>
        /// UI_Shop_Room in the dressing room: IntIntInt(0 self / 1 companion, clothes id, part).
        /// The player's outfit (or the companion's, the house maid's) changes to clothes bought
        /// for it or the catalogue's free ones; nothing is answered (the client waits for nothing).
        /// </summary>
        [Handles(NetPacketDef.ChangeCharacterClothesRequest)]
        private void OnChangeCharacterClothes(ClientSession session, SerialStream body)
        {
            NetPacket_IntIntInt request = new NetPacket_IntIntInt();
            request.OnRead(body);
            if (session.Character == null || request.nFirst < 0 || request.nFirst > 1 || request.nSecond < 0)
            {
                return;
            }
            CharacterInfo c = request.nFirst == 1 ? World.MaidOf(session.Account) : session.Character;
            uint clothes = (uint)request.nSecond;
            if (session.Account.OwnsClothes((byte)request.nFirst, clothes) || World.Data.Dress.Exists(d => d.nDressID == clothes && d.uCreateVisible == 1) || clothes == 0)
            {
                c.UpdateClothes((uint)request.nThird, clothes);
            }
        }
    }

    internal static partial class Wire
    {
        /// <summary>
        /// A StoreGoodsAttribute as NetPacket_AskShopGoodsRt / NetPacket_ShopGoodsInfoResponse read
        /// it. "Own": clothes bought (or, with a worn-by character, worn by it); other goods: in
        /// the wallet.
        /// </summary>
        public static SerialStream Goods(this SerialStream s, ShopGoodsDef g, Account account, CharacterInfo wornBy = null)
        {
            bool own;
            if (g.ClothesID != 0 && wornBy != null)
            {
                own = IsWorn(wornBy, g.ClothesID);
            }
            else if (g.ClothesID != 0)
            {
                own = account.OwnsClothes(g.GoodsType == 1 ? (byte)1 : (byte)0, g.ClothesID);
            }
            else
            {
                own = g.Item != null && account.Wallet(g.Item.Wallet).Exists(w => w.Item == g.Item);
            }
            s.UInt(g.ID).UInt(g.Item != null ? g.Item.ID : 0u).UInt(g.Price).UInt(g.PageType).UInt(g.ID);
            s.Str(g.Icon).Str(g.Name).Str(g.Desc).Byte(g.MoneyType).Bool(g.Hot).UInt(g.DiscountedPrice);
            s.UInt(g.Sex).UInt(g.GoodsType).UInt(g.ClothesID).Bool(own).Str(g.Parameter);
            return s;
        }

        private static bool IsWorn(CharacterInfo c, uint clothes)
        {
            return c.nHairModelID == clothes || c.nFaceModelID == clothes || c.nUpperBodyModelID == clothes
                || c.nLowerBodyModelID == clothes || c.nLowerClothesImageID == clothes || c.nSkinColorID == clothes
                || c.nHairColorImageID == clothes || c.nBodyImageID == clothes || c.nFaceImageID == clothes;
        }

        /// <summary>
        /// A GoodsNetDefine as the wallet packets read it.
        /// </summary>
        public static SerialStream Slot(this SerialStream s, WalletSlot slot, byte wallet)
        {
            ItemDef i = slot.Item;
            s.UInt(i.ID).UInt(slot.Slot).UInt(slot.Count).UInt(i.ID).Str(i.Guid).Str(i.Name);
            s.UInt(0).UInt(i.RequireLevel).UInt(0).Byte(0).Byte(i.Classify).Byte(wallet);
            s.Str(i.Desc).Str(i.Icon).UInt(i.SellPrice).UInt(i.BuyPrice);
            s.Byte(i.Stackable ? (byte)1 : (byte)0).Byte(i.DecCountAfterUse ? (byte)1 : (byte)0).Byte(1).Byte(1);
            s.Byte(i.DisableAbandon ? (byte)1 : (byte)0).UInt(i.MaxStack).Str(string.Empty).Byte(i.CanUse ? (byte)1 : (byte)0);
            return s;
        }
    }
}
