/*
 * Owns one instance of each game unit, from land rewards and server time sync to chat, shop and
 * voice chat, and exposes each through a read-only property. Initialize builds every unit in a
 * fixed order and starts it, calling Init on all but the server time unit, which starts with
 * BeginSync instead. Until Initialize runs, every property returns null. Release is its
 * counterpart but touches only the image and media managers; the other units get no shutdown call
 * here.
 */
using UnityEngine;

using GarviTor.Unit;
namespace GarviTor.Manager
{
    /// <summary>
    /// Has no constructor logic, so all state comes from Initialize, and callers reach the units
    /// only through the getters below.
    /// </summary>
    public sealed class UnitManager
    {
        Landreward unitLandReward;
        GarviTor.Unit.ServerTimeSync unitServerTimeSync;
        Greet unitGreet;
        SmgMedia smgMediaMng;
        SmgImage smgImageMng;
        GarviTor.Unit.SceneOpen unitSceneOpen;
        ViewBoardLogic unitViewBoardLogic;
		GarviTor.Unit.ChiefPlayerState unitChiefPlayerState;
		GarviTor.Unit.TearOfFamousBrandLogic unitTearOfFamousBrandLogic;
		GarviTor.Unit.ItemManage unitItemManage;
        GarviTor.Unit.ChatRoom unitChatRoom;
        FriendUnit unitFriend;
        GarviTor.Unit.MiniGame unitMiniGame;
        CinemaManage unitCinema;
        GarviTor.Unit.ShopUnit unitShop;
        SydeNo unitSydeNo;
        GarviTor.Unit.VoiceChatPlayer unitVoiceChatPlayer;

        public Landreward LandRewardData
        {
            get { return unitLandReward; }
        }
        public GarviTor.Unit.ServerTimeSync ServerTimeSync
        {
            get { return unitServerTimeSync; }
        }
        public Greet Greet
        {
            get { return unitGreet; }
        }
        public SmgMedia Media
        {
            get { return smgMediaMng; }
        }
        public SmgImage Image
        {
            get { return smgImageMng; }
        }
        public GarviTor.Unit.SceneOpen SceneOpen
        {
            get { return unitSceneOpen; }
        }
        public GarviTor.Unit.VoiceChatPlayer VoiceChatPlayer
        {
            get { return unitVoiceChatPlayer; }
        }
        public ViewBoardLogic ViewBoardLogin
        {
            get { return unitViewBoardLogic;}
        }
		public GarviTor.Unit.ChiefPlayerState ChiefPlayerState
		{
			get { return unitChiefPlayerState; }
		}
		public GarviTor.Unit.TearOfFamousBrandLogic TearOfFamousBrandLogic
		{
			get { return unitTearOfFamousBrandLogic; }
		}
		public GarviTor.Unit.ItemManage ItemManage
		{
			get { return unitItemManage; }
		}
        public GarviTor.Unit.ChatRoom ChatRoom
        {
            get { return unitChatRoom; }
        }
        public FriendUnit FriendUnit
        {
            get { return unitFriend; }
        }
        public GarviTor.Unit.MiniGame MiniGame
        {
            get { return unitMiniGame; }
        }
        public CinemaManage CinemaManage
        {
            get { return unitCinema; }
        }
        public GarviTor.Unit.ShopUnit ShopUnit
        {
            get { return unitShop; }
        }
        public SydeNo SydeNo
        {
            get { return unitSydeNo; }
        }

        // 初期化処理
        public void Initialize()
        {
            // Each unit is created and initialised before the next one is constructed, so the
            // sequence below is the startup order.
            unitLandReward = new Landreward();
            unitLandReward.Init();

            // Server time sync is the only unit started with BeginSync rather than Init, and it
            // begins second, right after land rewards.
            unitServerTimeSync = new GarviTor.Unit.ServerTimeSync ();
            unitServerTimeSync.BeginSync ();

            unitGreet = new Greet();
            unitGreet.Init();

            // The image manager is created before the media manager, the same order in which
            // Release shuts them down.
            smgImageMng = new SmgImage();
            smgImageMng.Init();

            smgMediaMng = new SmgMedia();
            smgMediaMng.Init();

            // The unqualified type names here resolve through the GarviTor.Unit using directive,
            // matching the fully qualified field types.
            unitSceneOpen = new SceneOpen();
            unitSceneOpen.Init();

            unitVoiceChatPlayer = new VoiceChatPlayer();
            unitVoiceChatPlayer.Init();

            unitViewBoardLogic = new ViewBoardLogic();
            unitViewBoardLogic.Init();

			unitChiefPlayerState = new ChiefPlayerState();
			unitChiefPlayerState.Init();

			unitTearOfFamousBrandLogic = new TearOfFamousBrandLogic();
			unitTearOfFamousBrandLogic.Init();

			unitItemManage = new ItemManage();
			unitItemManage.Init();

			unitChatRoom = new ChatRoom();
			unitChatRoom.Init();

			unitFriend = new FriendUnit();
			unitFriend.Init();

			unitMiniGame = new MiniGame();
			unitMiniGame.Init();

			unitCinema = new CinemaManage();
			unitCinema.Init();

            unitShop = new ShopUnit();
            unitShop.Init();

            // Each call to Initialize replaces all seventeen fields with fresh instances, and the
            // instances held before are not released.
            unitSydeNo = new SydeNo();
            unitSydeNo.Init();

        }

        // 解放処理
        public void Release()
        {
            // 終了処理
            smgImageMng.Release();
            // Only these two units are released, and calling Release before Initialize leaves the
            // fields null, so the first call throws NullReferenceException.
            smgMediaMng.Release();
        }
    }

}
