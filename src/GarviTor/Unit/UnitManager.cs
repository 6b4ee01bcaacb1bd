/*
 * Holds small client-side game units that keep the latest server data for greetings, land rewards,
 * two mini-games, and scene-open lists with items, plus server clock sync and shop requests.
 * Greet, Landreward, MiniGame and SceneOpen subscribe handlers to events on
 * Game.Instance().MessageProcessor in Init. Init therefore has to run before the matching packets
 * arrive, and each extra call adds another subscription. Outgoing requests are built as NetPacket
 * objects and sent with Game.Instance().SendPacket. The replies handled here arrive through those
 * events, not as return values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using GarviTor.Common;
using GarviTor.MiniGameUnit;
using GarviTor.Manager;

namespace GarviTor.Unit
{
    #region 极地每日问候

    public class Greet
    {
        public int CountOfGreet
        {
            get;
            set;
        }
        public bool UpdateGreetInfoCompleted
        {
            get;
            set;
        }
        public Hashtable GreetInfo
        {
            get;
            set;
        }

        public void Init()
        {
            GreetInfo = new Hashtable();
            UpdateGreetInfoCompleted = false;

            Game.Instance().MessageProcessor.EvnOnReceiveGreetTimeData += HandleEvnOnReceiveGreetTimeData;
        }
        /// <summary>
        /// Ignores the received list and only marks the update as completed. GreetInfo is left as
        /// Init created it.
        /// </summary>
        public void HandleEvnOnReceiveGreetTimeData(List<SGreetInfo> arrayData)
        {
            UpdateGreetInfoCompleted = true;
        }
    }
    #endregion

    public class ItemManage
    {
        public void Init()
        {
        }
    }

    #region 极地零点奖励
    public class Landreward
    {
        #region lnterface

        /// <summary>
        /// Day count taken from the last land-reward response; 0 after Init.
        /// </summary>
        public uint LandDays
        {
            get;
            set;
        }
        /// <summary>
        /// Set from the response flag, where any non-zero value counts as already claimed.
        /// </summary>
        public bool GetGiftToday
        {
            get;
            set;
        }
        /// <summary>
        /// Read from the shared UnitManager instance in HandleEvnOnReceiveSyncData. While it is
        /// false, every sync triggers a LandRewardAddRequest.
        /// </summary>
        public bool LandRewardRequest
        {
            get;
            set;
        }
        public LandRewardMonthInfo CurrentData
        {
            get { return currentLandRewardData; }
        }
        public bool ReceiveLandRewardResult
        {
            get;
            set;
        }

        public bool Once
        {
            get;
            set;
        }
        #endregion

        #region Implementation

        private LandRewardMonthInfo currentLandRewardData;

        public void SetLandRewardData(LandRewardMonthInfo info)
        {
            currentLandRewardData = info;
        }

        public void Init()
        {
            Once = false;
            LandRewardRequest = false;

            Game.Instance().MessageProcessor.EvnOnReceiveSyncLandRewardData += HandleEvnOnReceiveSyncData;
            Game.Instance().MessageProcessor.EvnOnReceiveLandRewardResponse += HandleEvnOnReceiveLandReward;
            Game.Instance().MessageProcessor.EvnOnRececiveLandRewardGetReward += HandleEvnOnReceiveGetReward;

            LandDays = 0;
            GetGiftToday = false;
            ReceiveLandRewardResult = false;
        }

        private void HandleEvnOnReceiveGetReward(int flag, int reward)
        {
        }

        /// <summary>
        /// Stores the month data, then requests the land-reward status when
        /// Game.Instance().UnitManager.LandRewardData exists and has LandRewardRequest false. The
        /// check reads the shared instance, not necessarily this object.
        /// </summary>
        private void HandleEvnOnReceiveSyncData(LandRewardMonthInfo info)
        {
            currentLandRewardData = info;
            if (Game.Instance().UnitManager.LandRewardData != null && !Game.Instance().UnitManager.LandRewardData.LandRewardRequest)
            {
                GarviTor.Net.NetPacket_Null packet = new GarviTor.Net.NetPacket_Null((ushort)GarviTor.Net.NetPacketDef.LandRewardAddRequest);
                Game.Instance().SendPacket(packet);
            }
        }

        /// <summary>
        /// Example: nCount 5 with flag 0 opens the login-task UI, while nCount 24 or any non-zero
        /// flag does not. The UI opens only when a UI controller exists and the game is not in the
        /// CreateRole state.
        /// </summary>
        private void HandleEvnOnReceiveLandReward(uint nCount, uint nGetFlag)
        {
            LandDays = nCount;
            GetGiftToday = nGetFlag == 0 ? false : true;
            ReceiveLandRewardResult = true;

            if (!GetGiftToday && LandDays < 24)
            {
                if (Game.Instance().UIManager.Controller != null && Game.Instance().StateManager.State != GameState.CreateRole)
                {
                    Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_LoginTask);
                }
            }

        }

        /// <summary>
        /// Sends the claim only while GetGiftToday is false. That flag changes only on a later
        /// server response, so repeated calls before the response each send a packet.
        /// </summary>
        public void RequestLandRewardGift()
        {
            if (!GetGiftToday)
            {
                GarviTor.Net.NetPacket_Null packet = new GarviTor.Net.NetPacket_Null((ushort)GarviTor.Net.NetPacketDef.LandRewardAddGetRewardRequest);
                Game.Instance().SendPacket(packet);
            }
        }

        #endregion
    }

    #endregion
    #region 小游戏

    public class MiniGame
    {
        private GarviTor.MiniGameUnit.LHJSceneManage currentLHJ = null;
        /// <summary>
        /// The setter is ignored while LHJIsPlaying is true, so the active scene cannot be swapped
        /// during a round. CurrentSGJ follows the same rule with SGJIsPlaying.
        /// </summary>
        public GarviTor.MiniGameUnit.LHJSceneManage CurrentLHJ
        {
            get { return currentLHJ; }
            set { if (LHJIsPlaying == false) currentLHJ = value; }
        }
        /// <summary>
        /// Latest total from the server, updated by HandleEvnOnGetAllMoneyLHJ.
        /// </summary>
        public int LHJAllMoney;
        /// <summary>
        /// Play results are dropped unless this flag is true, and it is cleared after any result
        /// that gets past that check.
        /// </summary>
        public bool LHJIsPlaying = false;
        public delegate void Delegate_UpDateAllMoneyLHJ(int nAllMoney);
        public Delegate_UpDateAllMoneyLHJ EvnUpDateAllMoneyLHJ;

        private GarviTor.MiniGameUnit.SGJSceneManage currentSGJ = null;
        public GarviTor.MiniGameUnit.SGJSceneManage CurrentSGJ
        {
            get { return currentSGJ; }
            set { if (SGJIsPlaying == false) currentSGJ = value; }
        }

        public int SGJAllMoney;
        public bool SGJIsPlaying = false;
        public delegate void Delegate_UpDateAllMoneySGJ(int nAllMoney);
        public Delegate_UpDateAllMoneySGJ EvnUpDateAllMoneySGJ;


        public void Init()
        {
            //炼化炉
            Game.Instance().MessageProcessor.EvnOnplayLHJ += HandleEvnOnPlayLHJ;
            Game.Instance().MessageProcessor.EvnOnGetAllMoneyLHJ += HandleEvnOnGetAllMoneyLHJ;
            LHJIsPlaying = false;

            //食雕机
            SGJIsPlaying = false;
            Game.Instance().MessageProcessor.EvnOnplaySGJ += HandleEvnOnPlaySGJ;
            Game.Instance().MessageProcessor.EvnOnGetAllMoneySGJ += HandleEvnOnGetAllMoneySGJ;
        }

        /// <summary>
        /// nValue 0 starts the scene with the score. nValue 1 tells the scene there is not enough
        /// money and shows a red message. Any other value only clears the flag. The check and reset
        /// go through Game.Instance().UnitManager.MiniGame, the shared instance.
        /// </summary>
        public void HandleEvnOnPlayLHJ(int nValue, int nScore)
        {
            if (!Game.Instance().UnitManager.MiniGame.LHJIsPlaying)
            {
                return;
            }
            if (nValue == 0)
            {
                if (currentLHJ != null)
                {
                    currentLHJ.StartGame(nScore);
                }
            }
            else if (nValue == 1)
            {
                if (currentLHJ != null)
                {
                    currentLHJ.NoMoney();
                }
                Game.Instance().UIController.OpenUI(UI.UIType.UIT_RedMessage, new UI.UI_RedMessage_Parameter("你的极乐币不足!"));
            }
            Game.Instance().UnitManager.MiniGame.LHJIsPlaying = false;
        }

        /// <summary>
        /// Same flow as HandleEvnOnPlayLHJ, except the scene receives an array of scores.
        /// </summary>
        public void HandleEvnOnPlaySGJ(int nValue, int[] nScore)
        {
            if (!Game.Instance().UnitManager.MiniGame.SGJIsPlaying)
            {
                return;
            }
            if (nValue == 0)
            {
                if (currentSGJ != null)
                {
                    currentSGJ.StartGame(nScore);
                }
            }
            else if (nValue == 1)
            {
                if (currentSGJ != null)
                {
                    currentSGJ.NoMoney();
                }
                Game.Instance().UIController.OpenUI(UI.UIType.UIT_RedMessage, new UI.UI_RedMessage_Parameter("你的极乐币不足!"));
            }
            Game.Instance().UnitManager.MiniGame.SGJIsPlaying = false;
        }

        /// <summary>
        /// Stores the total first, so it is kept even when no listener is attached, then notifies
        /// listeners.
        /// </summary>
        public void HandleEvnOnGetAllMoneyLHJ(int nAllMoney)
        {
            LHJAllMoney = nAllMoney;
            if (EvnUpDateAllMoneyLHJ != null)
            {
                EvnUpDateAllMoneyLHJ(LHJAllMoney);
            }
        }

        public void HandleEvnOnGetAllMoneySGJ(int nAllMoney)
        {
            SGJAllMoney = nAllMoney;
            if (EvnUpDateAllMoneySGJ != null)
            {
                EvnUpDateAllMoneySGJ(SGJAllMoney);
            }
        }
    }

    #endregion
    #region 极地收集系统

    public class SceneOpen
    {
        #region interface

        /// <summary>
        /// Replaced wholesale by SetSceneOpenData or a received list. CurrentData returns this
        /// object itself, so callers see later additions made by the handlers.
        /// </summary>
        private SceneOpenList currentSceneOpenData = new SceneOpenList();
        public SceneOpenList CurrentData
        {
            get { return currentSceneOpenData; }
        }

        public void SetSceneOpenData(SceneOpenList info)
        {
            currentSceneOpenData = info;
        }
        #endregion

        #region implementation

        public void Init()
        {
            Game.Instance().MessageProcessor.EvnOnReceiveSceneOpenList += HandleEvnOnReceiveSceneOpenList;
            Game.Instance().MessageProcessor.EvnOnReceiveRefreshSceneOpen += HandleEvnOnReceiveRefreshSceneOpen;
            Game.Instance().MessageProcessor.EvnOnReceiveItemInfo += HandleEvnOnReceiveItemInfo;
        }
        private void HandleEvnOnReceiveSceneOpenList(SceneOpenList sceneOpenList)
        {
            currentSceneOpenData = sceneOpenList;
        }
        private void HandleEvnOnReceiveRefreshSceneOpen(SceneOpenInfo info)
        {
            // Appends without checking for an existing entry with the same scene name, so
            // duplicates can occur; IsExist stops at the first match.
            currentSceneOpenData.arraySceneOpenData.Add(info);
        }
        private void HandleEvnOnReceiveItemInfo(ItemInfo info)
        {
            // Stored under the item guid, so newer info for the same guid takes the place of the
            // earlier entry.
            currentSceneOpenData.arrItemInfo[info.strItemGuid] = info;
        }
        public bool IsExist(string strSceneName)
        {
            foreach (SceneOpenInfo info in currentSceneOpenData.arraySceneOpenData)
            {
                if (info.strSceneName == strSceneName)
                    return true;
            }
            return false;
        }
        /// <summary>
        /// True only when the guid is known and the stored count reaches the requested one: stored
        /// 3 against requested 2 is true, stored 1 against 2 is false.
        /// </summary>
        public bool IsHaveItem(ItemInfo info)
        {
            if (currentSceneOpenData.arrItemInfo.ContainsKey(info.strItemGuid))
            {
                ItemInfo infoItem = (ItemInfo)currentSceneOpenData.arrItemInfo[info.strItemGuid];
                if (infoItem.nItemNum >= info.nItemNum)
                    return true;
            }
            return false;
        }
        #endregion
    }
    #endregion

    /// <summary>
    /// 服务器时间校对
    /// </summary>
    public class ServerTimeSync
    {
        public ServerTimeSync()
        {
            syncBeginTime = 0;
            syncEndTime = 0;
        }

        /// <summary>
        /// Records the send time as ticks since 1970 on the local clock, where one tick is 100 ns
        /// and one second is 10,000,000 ticks, and sends it. EndSync later measures the round trip
        /// from this value.
        /// </summary>
        public void BeginSync()
        {
            TimeSpan cha = (DateTime.Now.ToLocalTime() - new DateTime(1970, 1, 1));
            syncBeginTime = (ulong)cha.Ticks;

            GarviTor.Net.NetPacket_SynchronizeServerTime_Request packet = new GarviTor.Net.NetPacket_SynchronizeServerTime_Request((ushort)GarviTor.Net.NetPacketDef.SycnServerTimeRequest);
            packet.timeClient = syncBeginTime;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// Assumes symmetric latency: estimated server time now = server time + half the round
        /// trip; the difference from local now is kept. Example: begin 1000, end 1200, server 5000
        /// gives 5100, so the offset is 5100 - 1200 = 3900. Both times count ticks since 1970, and
        /// the arithmetic stays in whole ticks.
        /// </summary>
        public void EndSync(ulong timeClient, ulong timeServer)
        {
            syncEndTime =(ulong)(DateTime.Now.ToLocalTime() - new DateTime(1970, 1, 1)).Ticks;
            ulong temp = syncEndTime - syncBeginTime;
            long rel = (long)(temp / 2 + timeServer);
            timeServerDelay = (ulong)rel - syncEndTime;
        }
        private ulong syncBeginTime;
        private ulong syncEndTime;
        /// <summary>
        /// Zero until EndSync runs, and read-only to callers through ServerTimeDelay.
        /// </summary>
        private ulong timeServerDelay;
        public ulong ServerTimeDelay
        {
            get { return timeServerDelay; }
        }

    }

    /// <summary>
    /// CSC商店商品购买
    /// </summary>
    public class ShopUnit
    {
        public bool ShopMode                        //是否是商店
        { 
            get;
            set;
        }
        public int DefaultSelectedGoodsID //默认选中的商品资料ID号
        {
            get;
            set;
        }
        /// <summary>
        /// -1 matches the nDefaultGoodsID that RequestShopGoods_Clothes sends when callers give no
        /// id.
        /// </summary>
        public void Init()
        {
            DefaultSelectedGoodsID = -1;
        }

        ///  请求商店商品
        ///  
        public void RequestShopGoodsInfo(byte ySexType, byte yGoodsType,uint uPageIndex, uint uGoodsCountPerPage,
                                            byte yHotGoods, byte ySaleGoods)
        {
            // Copies each argument into the request unchanged. The reply is not handled in this
            // class.
            GarviTor.Net.NetPacket_ShopGoodsInfoRequest msgReq = new GarviTor.Net.NetPacket_ShopGoodsInfoRequest((ushort)GarviTor.Net.NetPacketDef.ShopInfoRequest);
            msgReq.ySexType = ySexType;
            msgReq.yGoodsType = yGoodsType;
            msgReq.uPageIndex = uPageIndex;
            msgReq.uGoodsCountPerPage = uGoodsCountPerPage;
            msgReq.yHotGoods = yHotGoods;
            msgReq.ySaleGoods = ySaleGoods;
            Game.Instance().SendPacket(msgReq);
        }

        /// <summary>
        /// Room type and goods type default to 0, and the default goods id to -1, when callers omit
        /// them.
        /// </summary>
        public void RequestShopGoods_Clothes(byte ySexType, uint uPageIndex, uint uGoodsCountPerPage, uint uCategoryIndex,
                                                uint uRoomType = 0, uint uGoodsType = 0,int nDefaultGoodsID = -1)
        {
            GarviTor.Net.NetPacket_ShopGoodsClothesInfoRequest msgReq = new GarviTor.Net.NetPacket_ShopGoodsClothesInfoRequest((ushort)GarviTor.Net.NetPacketDef.ShopGoodsClothesInfoRequest);
            msgReq.ySexType = ySexType;
            msgReq.uPageIndex = uPageIndex;
            msgReq.uGoodsCountPerPage = uGoodsCountPerPage;
            msgReq.uCategoryIndex = uCategoryIndex;
            msgReq.uRoomType = uRoomType;
            msgReq.uGoodsType = uGoodsType;
            msgReq.nDefaultSelectedGoodsID = nDefaultGoodsID;
            Game.Instance().SendPacket(msgReq);
        }


    }
}
