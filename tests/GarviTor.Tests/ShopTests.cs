using System.Linq;
using GarviTor.GameServer;
using GarviTor.Manager;
using Xunit;

namespace GarviTor.Tests
{
    /// <summary>
    /// The shop door and front page in the main city, the shop room (try on, buy), the
    /// dressing room (put on, leave); the server's purchase rules.
    /// </summary>
    public class ShopTests
    {
        // The player arrives in the main city -3..2 around the origin facing the shop's doorway;
        // 2 s of walking always reaches it.
        static readonly string[] ToShopRoom = { "key W 2", "wait 1", "click EnterShop", "wait 5" };

        static string[] LogIn(string[] first, params string[] then)
        {
            return new[] { "type UserName alice", "type Password pw", "click Login/Panel/OK", "wait 6" }.Concat(first).Concat(then).ToArray();
        }

        static Account Player(GameRun run, GameSceneType scene)
        {
            Account a = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
            a.Character.nSceneID = (uint)scene;
            a.Character.strScenePossession = string.Empty;
            return a;
        }

        [Fact]
        public void ShopDoorShowsHotAndDiscountedGoods()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, GameSceneType.SquareMainCity);
                string output = run.Play(LogIn(new[] { "key W 2", "wait 1", "show" }));
                Assert.Contains("Hot/Hot1/Name] 花束", output);
                Assert.Contains("Hot/Hot3/OldPrice] 200", output);
                Assert.Contains("Sale/Sale3/Name] 特价花束", output);
                Assert.Contains("Sale/Sale3/Price] 8", output);
            }
        }

        [Fact]
        public void FrontPageTileOpensTheShopRoomOnItsClothes()
        {
            using (GameRun run = new GameRun())
            {
                Player(run, GameSceneType.SquareMainCity);
                // The hot window one to the right shows 蛋糕, 水晶, 粉色上衣; the arrow keys go from
                // "EnterShop" up to the middle tile, then right.
                string output = run.Play(LogIn(new[] { "key W 2", "wait 1", "click Hot/Right", "key UpArrow", "key UpArrow",
                    "key RightArrow", "show", "click EnterShop", "wait 5", "show" }));
                string[] shows = output.Split("> show");
                Assert.Contains("Hot/Hot3/Name] 粉色上衣", shows[1]);
                Assert.Contains("Category/Middle/Name] 上衣", shows[2]);
                Assert.Contains("Goods/Item1/Name] 粉色上衣", shows[2]);
                Assert.Contains("Goods/Item1/PriceNode/Price] 300", shows[2]);
            }
        }

        [Fact]
        public void ShopRoomBuysTheTriedOnClothesAndPutsThemOn()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, GameSceneType.SquareMainCity);
                // The shop room opens on the faces; the first click tries one on, the second asks to
                // buy it. Once bought it is not sold again.
                string output = run.Play(LogIn(ToShopRoom, "click Item1", "wait 0.5", "click Item1", "wait 0.5", "show",
                    "click Root/OK", "wait 1", "show", "click Root/Close", "click Item1", "wait 0.5", "click Item1", "wait 0.5", "show"));
                Assert.Contains("level CJ_HuanYiJian_001", output);
                Assert.Contains("Item1/Name] 甜美脸型", output);
                Assert.Contains("Root/Text] 确定要购买物品么？", output);
                Assert.Contains("Root/Text] 购买成功！", output);
                Assert.Contains("Item1/Own/Label] 已拥有", output);
                Assert.Contains("Root/Text] 你已拥有该物品，不需要再买！", output.Split("> show")[3]);
                Assert.Contains("Money/Gold] 900", output);
                Assert.Equal(900, alice.Money);
                Assert.Equal(104u, alice.Wallet(0).Single().Item.ID);
                Assert.Equal(100103u, alice.Character.nFaceModelID);
            }
        }

        [Fact]
        public void ShopRoomRefusesClothesThatCannotBePaidOrAreOwned()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, GameSceneType.SquareMainCity);
                alice.Money = 50;
                string poor = run.Play(LogIn(ToShopRoom, "click Item1", "wait 0.5", "click Item1", "wait 0.5", "click Root/OK", "wait 1",
                    "show"));
                Assert.Contains("Root/Text] 你的钱不够了！", poor);
                Assert.Equal(50, alice.Money);
                Assert.Empty(alice.Wallet(0));
                Assert.Equal(100101u, alice.Character.nFaceModelID);

                alice.Money = 1000;
                alice.Wallet(0).Add(new WalletSlot { Item = run.Server.World.Data.FindItem(104), Count = 1 });
                alice.Character.nSceneID = (uint)GameSceneType.SquareMainCity;
                // Back leaves the shop for the main city.
                string owner = run.Play(LogIn(ToShopRoom, "show", "click Item1", "wait 0.5", "click Item1", "wait 0.5", "show",
                    "click Root/Close", "key L", "wait 0.5", "show", "click Root/OK", "wait 5"));
                string[] shows = owner.Split("> show");
                Assert.Contains("Item1/Own/Label] 已拥有", shows[1]);
                Assert.Contains("Root/Text] 你已拥有该物品，不需要再买！", shows[2]);
                Assert.Equal(1000, alice.Money);
                Assert.Contains("Root/Text] 确定要离开商城么?", shows[3]);
                Assert.Contains("level GC_ZhuChangJing", shows[3]);
            }
        }

        // The holo map's shop marker is on the player's left in the main city: turning left by about 95
        // degrees (85..115 is enough from every spawn point) looks at it, OK opens the shop
        // (page 1: 花束 10, 蛋糕 40 once a day, 礼物盒 5000, 水晶 180 gold).
        static readonly string[] ToHoloMapShop = { "key LeftArrow 1.2", "wait 0.5", "key K", "wait 1" };

        [Fact]
        public void HoloMapShopBuysTheConfirmedGoodsIntoTheBackpack()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, GameSceneType.SquareMainCity);
                string output = run.Play(LogIn(ToHoloMapShop, "show", "click Goods1/Item", "wait 0.5", "show", "click Confirm/Buy", "wait 1",
                    "show"));
                string[] shows = output.Split("> show");
                Assert.Contains("Balance/Money] 1000", shows[1]);
                Assert.Contains("Confirm/Info/Name] 花束：", shows[2]);
                Assert.Contains("Confirm/Info/Price] 10", shows[2]);
                Assert.Contains("Confirm/State] 购买成功！", shows[3]);
                Assert.Contains("Balance/Money] 990", shows[3]);
                Assert.Equal(990, alice.Money);
                WalletSlot slot = alice.Wallet(2).Single();
                Assert.Equal("花束", slot.Item.Name);
                Assert.Equal(1u, slot.Count);
            }
        }

        [Fact]
        public void HoloMapShopRefusesWhatCannotBePaidOverTheDailyLimitOrWithAFullBackpack()
        {
            using (GameRun run = new GameRun())
            {
                Account alice = Player(run, GameSceneType.SquareMainCity);
                alice.Wallet(2).Add(new WalletSlot { Item = run.Server.World.Data.FindItem(1), Count = 9 });
                string[] shows = run.Play(LogIn(ToHoloMapShop, "click Goods3/Item", "click Confirm/Buy", "wait 1", "show",
                    "click Goods4/Item", "click Confirm/Buy", "wait 1", "show", "click Goods2/Item", "click Confirm/Buy", "wait 1",
                    "click Confirm/Buy", "wait 1", "show", "click Goods1/Item", "click Confirm/Buy", "wait 1", "click Confirm/Buy", "wait 1",
                    "show")).Split("> show");
                Assert.Contains("Confirm/State] 你的钱不够了！", shows[1]);
                Assert.Contains("Confirm/Info/Name] 水晶：", shows[2]);
                Assert.Contains("Confirm/State] 你的钱不够了！", shows[2]);
                Assert.Contains("Confirm/State] 购买次数用完！", shows[3]);
                Assert.Contains("Balance/Money] 960", shows[3]);
                Assert.Equal(100, alice.Gold);
                // 花束 stacks up to 10: the 9 become 10, the next one takes a new slot.
                Assert.Equal(new uint[] { 1, 1, 10 }, alice.Wallet(2).Select(s => s.Count).OrderBy(c => c).ToArray());
                Assert.Equal(940, alice.Money);

                // A backpack of 100 full slots takes nothing more.
                alice.Wallet(2).Clear();
                for (uint i = 0; i < 100; i++)
                {
                    alice.Wallet(2).Add(new WalletSlot { Slot = i, Item = run.Server.World.Data.FindItem(3), Count = 1 });
                }
                alice.Character.nSceneID = (uint)GameSceneType.SquareMainCity;
                string full = run.Play(LogIn(ToHoloMapShop, "click Goods1/Item", "click Confirm/Buy", "wait 1", "show"));
                Assert.Contains("Confirm/State] 背包满！", full);
                Assert.Equal(940, alice.Money);
                Assert.Equal(100, alice.Wallet(2).Count);
            }
        }

        [Fact]
        public void DressingRoomPutsOnTheChosenClothesAndLeavesForHome()
        {
            using (GameRun run = new GameRun())
            {
                // The dressing-room door is on the left in the own house; the faces are the free ones of
                // the catalogue, first the player's, then the companion's. Item1 is selected on entering.
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                string output = run.Play(LogIn(new[] { "key LeftArrow 1.167", "key W 1.333", "wait 5", "show", "key RightArrow", "key Return", "wait 1",
                    "show", "click Maid", "wait 1", "show", "click Item2", "wait 1", "key L", "wait 0.5", "show", "click Root/OK", "wait 5" }));
                string[] shows = output.Split("> show");
                Assert.Contains("Item1/Equip/Label] 已穿上", shows[1]);
                Assert.Contains("Item2/Name] jszjgirl001_tou-001", shows[1]);
                Assert.Contains("Item2/Equip/Label] 已穿上", shows[2]);
                Assert.DoesNotContain("Item1/Equip/Label]", shows[2]);
                Assert.Contains("Item1/Equip/Label] 已穿上", shows[3]);
                Assert.Equal(100102u, alice.Character.nFaceModelID);
                Assert.Equal(100102u, alice.Maid.nFaceModelID);
                Assert.Contains("level CJ_HuanYiJian_001", shows[0]);
                Assert.Contains("Root/Text] 确定要离开换衣间么？", shows[4]);
                Assert.Contains("level HomeGirl_001", shows[4]);
            }
        }

        [Fact]
        public void BackpackMarkerShowsTheItemsAndUsingOrDiscardingOneTellsTheServer()
        {
            using (GameRun run = new GameRun())
            {
                // The backpack marker of the house's holo map is ahead on the left (about 20 degrees).
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                alice.Wallet(2).Add(new WalletSlot { Slot = 0, Item = run.Server.World.Data.FindItem(1), Count = 3 });
                alice.Wallet(2).Add(new WalletSlot { Slot = 1, Item = run.Server.World.Data.FindItem(3), Count = 1 });
                string[] shows = run.Play(LogIn(new[] { "key LeftArrow 0.25", "wait 0.5", "key K", "wait 1", "show",
                    "click Item1/Icon", "wait 0.5", "show", "click Use", "wait 1", "show", "click Item2/Icon", "wait 0.5", "show",
                    "click Use", "wait 1", "key L", "wait 0.5", "key L", "wait 0.5", "key K", "wait 1", "show" })).Split("> show");
                Assert.Contains("BackPack(Clone)/Page] (1/1)", shows[1]);
                Assert.Contains("Item1/Icon/Num] 3", shows[1]);
                Assert.Contains("ItemDetail(Clone)/Name] 花束：", shows[2]);
                Assert.Contains("ItemDetail(Clone)/Use/Label] 使用", shows[2]);
                Assert.Contains("Item1/Icon/Num] 2", shows[3]);
                Assert.Contains("ItemDetail(Clone)/Name] 礼物盒：", shows[4]);
                Assert.Contains("ItemDetail(Clone)/Use/Label] 丢弃", shows[4]);
                WalletSlot left = alice.Wallet(2).Single();
                Assert.Equal("花束", left.Item.Name);
                Assert.Equal(2u, left.Count);
                // Back closes it (the main menu opens; Back again shuts that), and the marker opens it again.
                Assert.Contains("BackPack(Clone)/Page] (1/1)", shows[5]);
            }
        }

        [Fact]
        public void BackpackTurnsPagesFromItsLastAndFirstRows()
        {
            using (GameRun run = new GameRun())
            {
                // 21 stacks of 花束: 20 rows a page, so the 21st (7 of them) is alone on page 2. A
                // use on either page reaches its own stack and the rows stay on their page.
                Account alice = run.Server.World.AddAccountWithCharacter("alice", "pw", "Alice", 1);
                for (uint i = 0; i < 21; i++)
                {
                    alice.Wallet(2).Add(new WalletSlot { Slot = i, Item = run.Server.World.Data.FindItem(1), Count = i == 20 ? 7u : 3u });
                }
                string[] use = { "click Item1/Icon", "wait 0.5", "click Use", "wait 1", "show" };
                string[] shows = run.Play(LogIn(new[] { "key LeftArrow 0.25", "wait 0.5", "key K", "wait 1", "show" }
                    .Concat(Enumerable.Repeat("key DownArrow", 20)).Concat(new[] { "wait 0.5", "show" }).Concat(use).ToArray(),
                    new[] { "key UpArrow", "wait 0.5", "show" }.Concat(use).ToArray()))
                    .Split("> show");
                Assert.Contains("BackPack(Clone)/Page] (1/2)", shows[1]);
                Assert.Contains("Item20/Icon/Num] 3", shows[1]);
                Assert.Contains("BackPack(Clone)/Page] (2/2)", shows[2]);
                Assert.Contains("Item1/Icon/Num] 7", shows[2]);
                Assert.DoesNotContain("Item2/Icon/Num]", shows[2]);
                Assert.Contains("BackPack(Clone)/Page] (2/2)", shows[3]);
                Assert.DoesNotContain("Item2/Icon/Num]", shows[3]);
                Assert.Contains("BackPack(Clone)/Page] (1/2)", shows[4]);
                Assert.Contains("Item1/Icon/Num] 3", shows[4]);
                Assert.Contains("Item1/Icon/Num] 2", shows[5]);
                Assert.Equal(new uint[] { 2, 6 }, new[] { alice.Wallet(2)[0].Count, alice.Wallet(2)[20].Count });
            }
        }
    }
}
