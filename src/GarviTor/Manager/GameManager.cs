/*
 * Declares the manager-level enums for scene ids, downloads, load sources, version fields, game
 * state, sounds and cinema state, plus delegate types for scene change and key callbacks. Scene
 * ids are split into numeric bands. Several enums end with a _Num member equal to the number of
 * members before it.
 */
using UnityEngine;

namespace GarviTor.Manager
{
    /// <summary>
    /// Each band starts at an explicit value, and the members after it count up by one: HomeBoy1 to
    /// HomeBoy5 are 1 to 5, HomeGirl1 to HomeGirl5 are 51 to 55, and SquareCliff to Cinema are 101
    /// to 109.
    /// </summary>
    public enum GameSceneType
    {
        HomeBoy1 = 1,
        HomeBoy2,
        HomeBoy3,
        HomeBoy4,
        HomeBoy5,
        HomeGirl1 = 51,
        HomeGirl2,
        HomeGirl3,
        HomeGirl4,
        HomeGirl5,
        SquareCliff = 101,
        SquareGreatTower,
        SquareSeaWorld,
        SquareAirIsland,
        SquareSaltLake,
        SquareKingdomGate,
        SquareCarnivalHall,
        SquareMainCity,
        Cinema,
        SquearMax = 200,
        GameMazeRunEasy = 201,
        GameMazeRunNormal = 202,
        GameMazeRunHard = 203,
        GameMazeTreasureEasy = 211,
        GameMazeTreasureNormal = 212,
        GameMazeTreasureHard = 213,
        GameSwayHammer = 221,
        GameEndlessRunner = 231,
        GameCazyMaze = 241,
        GameFightUnDead = 251,
        PrivateCinema = 299,
        GameDressingRoom = 300,
        /// <summary>
        /// The hex bounds in decimal are: 0x2710 is 10000, 0x15f90 is 90000, 0x186a0 is 100000,
        /// 0x30d40 is 200000, 0x7a120 is 500000 and 0xf4240 is 1000000.
        /// </summary>
        TOFB_DynamicScene = 0x2710, 
        TOFB_DynamicSceneMax = 20000,
        TOFB_DynamicSceneBossMode = 50000, 
        TOFB_DynamicSceneBossModeMax = 0x15f90,
        ChatRoom_DynamicScene = 0x186a0, 
        ChatRoom_DynamicSceneMax = 0x30d40, 
        PlayerRoom_DynamicScene = 0x7a120, 
        PlayerRoom_DynamicSceneMax = 0xf4240, 
        /// <summary>
        /// Unknown is 1000001, one above PlayerRoom_DynamicSceneMax.
        /// </summary>
        Unknown = 0xF4241
    }

    public enum EDownloadFileType
    {
        DownloadFileType_Scene,
        DownloadFileType_Model,
        DownloadFileType_Texture,
        /// <summary>
        /// Value 3, the count of file types before it.
        /// </summary>
        DownloadFileType_Num
    }

    public enum EDownloadType
    {
        DownloadType_FrontEnd,
        DownloadType_BackEnd
    }

    public enum ELoadFileInfo
    {
        LoadFileInfo_Invalid,
        LoadFileInfo_Apk,
        LoadFileInfo_WebOrCache
    }

    public enum EVersionInfo
    {
        VersionInfo_AssetName,
        VersionInfo_Crc,
        VersionInfo_Size,
        VersionInfo_VersionNum,
        /// <summary>
        /// Value 4, the count of version fields before it.
        /// </summary>
        VersionInfo_Num
    }

    public enum GameState
    {
        None = 0,
        Redording,
        UIController,
        CreateRole,

        UnKnown
    }

    public enum SoundType
    {
        DailyTaskFx = 0,//环球任务
        GreekFx,//环球时装节
        Portal_Start,//传送门
        Portal_Loop,
        LHJ_DeJiang,//老虎机
        LHJ_TouBi,
        LHJ_Loop,
        LHJ_QueRen,

        SGJ_0,//神秘魔方
        SGJ_1,
        SGJ_2, 
        SGJ_3,
        SGJ_4,
        SGJ_5,
        SGJ_6,
        SGJ_7,
        UnKnown,
    }

    public delegate void Delegate_VelneLorStick_ButtonPressed(InputManager.VelneLorKey key);
    public delegate void Delegate_VelneLorStick_ButtonRelease(InputManager.VelneLorKey key);

    public enum CinemaState
    {
        Playing = 0,
        Waiting,

        UnKnown,
    }

    public delegate void Delegate_ChangeScene_Fade();
    public delegate void Delegate_ChangeScene_LeaveJurassicPark();
    public delegate void Delegate_ChangeScene_LeaveRollerCar();

    public delegate void Delegate_OnVelneLorKeyDown(InputManager.VelneLorKey key, int nParameter);
    public delegate void Delegate_OnGameKeyPressed(InputManager.GameKey key);
    public delegate void Delegate_OnGameKeyRelease(InputManager.GameKey key);
}
