/*
 * Translates between scene types, server scene names and Unity level names, and drives scene
 * changes for the chief player. A request goes from EnterScene through DoEnterScene to
 * SwitchScene, which sends a switch packet. When the MessageProcessor reports the chief player's
 * switch, OnChiefPlayerSwitchScene resolves the server name to a level name, stores it in
 * loadSceneInfo and loads the intermediate loading level. LoadingLevel and LoadLevelComplate
 * bracket a load, and SwitchScene sends nothing while one is in progress. Initialize must run
 * first, or the server-name lookups return empty strings and no switch notice is received.
 */
using System;
using System.Collections;

using UnityEngine;

using GarviTor;
using GarviTor.Net;
using GarviTor.UI;
using GarviTor.UI.Common;

namespace GarviTor.Manager
{
    public class GameSceneManager
    {
        public delegate void Delegate_OnBeforeLoadScene();
        /// <summary>
        /// Raised by OnChiefPlayerSwitchScene before loadSceneInfo is overwritten and the loading
        /// level starts, so subscribers still see the outgoing scene's state.
        /// </summary>
        public event GameSceneManager.Delegate_OnBeforeLoadScene EvnOnBeforeLoadScene;

        public float mazeTimeLimit;

        private uint newRoleHouseID = 0;

        /// <summary>
        /// Starts true so the first switch request is not blocked; LoadingLevel clears it and
        /// LoadLevelComplate sets it again.
        /// </summary>
        private bool levelLoadComplate = true;

        /// <summary>
        /// One instance reused for every load: each request overwrites sceneName and bActivation in
        /// place, so readers always see the latest request.
        /// </summary>
        private LoadSceneInfo loadSceneInfo = new LoadSceneInfo();//场景信息

        /// <summary>
        /// Keyed by boxed GameSceneType, with server scene names as values. GetSceneName searches
        /// it by key and GetSceneLevelNameBySceneName by value. It is empty until Initialize fills
        /// it.
        /// </summary>
        private Hashtable htblScenes = new Hashtable();//场景列表

        /// <summary>
        /// Unity level names, passed to Application.LoadLevel and matched exactly in
        /// GetSceneLevelType; they are static but not readonly, so assigning one changes every
        /// lookup that uses it.
        /// </summary>
        public static string SCENE_LEVEL_NAME_LOGIN = "Login";//登录界面场景
        public static string SCENE_LEVEL_NAME_CREAT_ROLE = "Chuangjianjiaose2";//创建人物场景（新手）

        public static string SCENE_LEVEL_NAME_HOME_BOY_1 = "HomeMan_001";//男家1
        public static string SCENE_LEVEL_NAME_HOME_BOY_2 = "HomeMan_002";//男家2
        public static string SCENE_LEVEL_NAME_HOME_BOY_3 = "HomeMan_003";//男家3
        public static string SCENE_LEVEL_NAME_HOME_BOY_4 = "HomeMan_004";//男家4
        public static string SCENE_LEVEL_NAME_HOME_BOY_5 = "HomeMan_005";//男家5


        public static string SCENE_LEVEL_NAME_HOME_GIRL_1 = "HomeGirl_001";//女家1
        public static string SCENE_LEVEL_NAME_HOME_GIRL_2 = "HomeGirl_002";//女家2
        public static string SCENE_LEVEL_NAME_HOME_GIRL_3 = "HomeGirl_003";//女家3
        public static string SCENE_LEVEL_NAME_HOME_GIRL_4 = "HomeGirl_004";//女家4
        public static string SCENE_LEVEL_NAME_HOME_GIRL_5 = "HomeGirl_005";//女家5


        public static string SCENE_LEVEL_NAME_SQUARE_CLIFF = "XuanYaGC";//广场_悬崖
        public static string SCENE_LEVEL_NAME_SQUARE_GREAT_TOWER = "TongTianTaGC";//广场_通天塔
        public static string SCENE_LEVEL_NAME_SQUARE_SEA_WORLD = "HaiDiShiJieGC";//广场_海底世界
        public static string SCENE_LEVEL_NAME_SQUARE_AIR_ISLAND = "KongDaoGC";//广场_空岛
        public static string SCENE_LEVEL_NAME_SQUARE_SALT_LAKE = "YanHuGC";//广场_盐湖
        public static string SCENE_LEVEL_NAME_SQUARE_KINGDOMGATE = "WangGuoDaMenGC";//广场_王国大门
        public static string SCENE_LEVEL_NAME_SQUARE_CARNIVAL_HALL = "JiaNianHua_001";//广场_嘉年华
        public static string SCENE_LEVEL_NAME_SQUARE_MAIN_CITY = "GC_ZhuChangJing";//广场_主场景

        public static string SCENE_LEVEL_NAME_CINEMA = "CJ_YingYuan_01";//电影院
        public static string SCENE_LEVEL_NAME_PRIVATECINEMA = "CJ_YingYuan_02";//私人电影院

        public static string SCENE_LEVEL_NAME_DRESSING_ROOM = "CJ_HuanYiJian_001";//换衣间

        public static string SCENE_LEVEL_NAME_GAME_MAZE_RUN_EASY = "MiGong_TaoSheng_1_001";//迷宫游戏场景（逃生_简单）
        public static string SCENE_LEVEL_NAME_GAME_MAZE_RUN_NORMAL = "MiGong_TaoSheng_2_001";//迷宫游戏场景（逃生_困难）
        public static string SCENE_LEVEL_NAME_GAME_MAZE_RUN_HARD = "MiGong_TaoSheng_3_001";//迷宫游戏场景（逃生_地狱）

        public static string SCENE_LEVEL_NAME_GAME_MAZE_TREASURE_EASY = "MiGong_DuoBao_1_001";//迷宫游戏场景（夺宝_简单）
        public static string SCENE_LEVEL_NAME_GAME_MAZE_TREASURE_NORMAL = "MiGong_DuoBao_2_001";//迷宫游戏场景（夺宝_困难）
        public static string SCENE_LEVEL_NAME_GAME_MAZE_TREASURE_HARD = "MiGong_DuoBao_3_001";//迷宫游戏场景（夺宝_地狱）

        public static string SCENE_LEVEL_NAME_GAME_SWAY_HAMMER = "JNH_DaBaiChui_001";//打白锤游戏场景
        public static string SCENE_LEVEL_NAME_GAME_ENDLESS_RUNNER = "JNH_PaoKu";//无尽跑酷游戏场景
        public static string SCENE_LEVEL_NAME_GAME_CAZY_MAZE = "JNH_FengChaoMiGong_01";//疯潮迷宫游戏场景
        public static string SCENE_LEVEL_NAME_GAME_FIGHT_UNDEAD = "JNH_DaJiangShi_001";//打僵尸游戏场景
        /// <summary>
        /// Every load goes to this level first; the real target travels in loadSceneInfo.
        /// </summary>
        public static string SCENE_LEVEL_NAME_LOAD_SCENE = "LoadScene_01";//场景切换

        /// <summary>
        /// These shared levels have no entry in htblScenes: server scenes reach them by name prefix
        /// in GetSceneLevelNameBySceneName, and the first and the chat room level also by numeric
        /// range in GetSceneLevelName.
        /// </summary>
        public static string SCENE_LEVEL_NAME_TOFB_SCENE = "CJ_SiMingPaiGC_001";//斩妖除魔场景（简单模式和普通模式）
        public static string SCENE_LEVEL_NAME_TOFBBOSSMODE_SCENE = "CJ_SiMingPaiGC_002";//斩妖除魔场景（BOSS模式）
        public static string SCENE_LEVEL_NAME_CHAT_ROOM_SCENE = "CJ_LiaoTianShi_01";//聊天室
        /// <summary>
        /// Reached only through the DmmScene_ prefix; GetSceneLevelName has no route to it.
        /// </summary>
        public static string SCENE_LEVEL_NAME_SYDENO = "DuoMaoMao_LuoMa01";

        /// <summary>
        /// A server scene name with one of these prefixes picks the matching shared level; the
        /// prefixes do not start with one another, so at most one of them matches.
        /// </summary>
        public static readonly string DYNAMIC_SCENE_PREFIX_TOFB = "TOFBScene_";
        public static readonly string DYNAMIC_SCENE_PREFIX_TOFBBOSSMODE = "TOFBBossModeScene_";												//斩妖除魔BOSS模式SCENE NAME前缀
        public static readonly string DYNAMIC_SCENE_PREFIX_CHAT_ROOM = "DynamicScene_ChatRoom_";		//聊天室场景NAME前缀
        public static readonly string DYNAMIC_SCENE_PREFIX_SYDENO = "DmmScene_";

        public uint NewRoleHouseID
        {
            get { return newRoleHouseID; }
            set { newRoleHouseID = value; }
        }

        /// <summary>
        /// Hands out the shared instance itself, so a caller's changes are seen by the next load.
        /// </summary>
        public LoadSceneInfo LoadSceneInfo
        {
            get { return loadSceneInfo; }
        }

        /// <summary>
        /// Level name of the most recent load request, set when the load is requested rather than
        /// when it finishes; it is null until the first request.
        /// </summary>
        public string LoadedSceneName
        {
            get;
            set;
        }

        public bool LevelLoadComplate
        {
            get
            {
                return levelLoadComplate;
            }
        }

        public bool LoadAllUnit
        {
            get;
            set;
        }

        /// <summary>
        /// 获取当前游戏场景类型
        /// </summary>
        public GameSceneType CurrentGameScene
        {
            // Derived from the requested level name in loadSceneInfo, so it changes as soon as a
            // load is requested. Shared levels such as the chat room give Unknown because
            // GetSceneLevelType does not list them.
            get
            {
                if (loadSceneInfo != null)
                {
                    GameSceneType eGameType = GetSceneLevelType(loadSceneInfo.sceneName);
                    return eGameType;
                }
                return GameSceneType.Unknown;
            }
        }

        /// <summary>
        /// Must run once: Hashtable.Add throws on a duplicate key, so a second call fails at the
        /// first entry. Types without an entry here make GetSceneName return an empty string.
        /// </summary>
        public void Initialize()
        {
            //场景枚举和名字对应
            htblScenes.Add(GameSceneType.HomeBoy1, "city/home_boy1.scene");
            htblScenes.Add(GameSceneType.HomeBoy2, "city/home_boy2.scene");
            htblScenes.Add(GameSceneType.HomeBoy3, "city/home_boy3.scene");
            htblScenes.Add(GameSceneType.HomeBoy4, "city/home_boy4.scene");
            htblScenes.Add(GameSceneType.HomeBoy5, "city/home_boy5.scene");
            htblScenes.Add(GameSceneType.HomeGirl1, "city/home_girl1.scene");
            htblScenes.Add(GameSceneType.HomeGirl2, "city/home_girl2.scene");
            htblScenes.Add(GameSceneType.HomeGirl3, "city/home_girl3.scene");
            htblScenes.Add(GameSceneType.HomeGirl4, "city/home_girl4.scene");
            htblScenes.Add(GameSceneType.HomeGirl5, "city/home_girl5.scene");

            htblScenes.Add(GameSceneType.SquareCliff, "city/square_cliff.scene");
            htblScenes.Add(GameSceneType.SquareGreatTower, "city/square_great_tower.scene");
            htblScenes.Add(GameSceneType.SquareSaltLake, "city/square_salt_lake.scene");
            htblScenes.Add(GameSceneType.SquareAirIsland, "city/square_air_island.scene");
            htblScenes.Add(GameSceneType.SquareSeaWorld, "city/square_sea_world.scene");
            htblScenes.Add(GameSceneType.SquareKingdomGate, "city/square_kingdom_gate.scene");
            htblScenes.Add(GameSceneType.SquareCarnivalHall, "city/square_carnival_hall.scene");
            htblScenes.Add(GameSceneType.SquareMainCity, "city/square_main_city.scene");

            htblScenes.Add(GameSceneType.Cinema, "city/cinema.scene");
            htblScenes.Add(GameSceneType.PrivateCinema, "city/private_cinema.scene");

            htblScenes.Add(GameSceneType.GameMazeRunEasy, "city/game_maze_run1.scene");//迷宫游戏场景（逃生_简单）
            htblScenes.Add(GameSceneType.GameMazeRunNormal, "city/game_maze_run2.scene");//迷宫游戏场景（逃生_困难）
            htblScenes.Add(GameSceneType.GameMazeRunHard, "city/game_maze_run3.scene");//迷宫游戏场景（逃生_地狱）
            htblScenes.Add(GameSceneType.GameMazeTreasureEasy, "city/game_maze_treasure1.scene");//迷宫游戏场景（夺宝_简单）
            htblScenes.Add(GameSceneType.GameMazeTreasureNormal, "city/game_maze_treasure2.scene");//迷宫游戏场景（夺宝_困难）
            htblScenes.Add(GameSceneType.GameMazeTreasureHard, "city/game_maze_treasure3.scene");//迷宫游戏场景（夺宝_地狱）
            htblScenes.Add(GameSceneType.GameSwayHammer, "city/game_sway_hammer.scene");//打白锤游戏场景
            htblScenes.Add(GameSceneType.GameEndlessRunner, "city/game_endless_runner.scene");//无尽跑酷游戏场景
            htblScenes.Add(GameSceneType.GameCazyMaze, "city/game_cazy_maze.scene");//疯潮迷宫游戏场景
            htblScenes.Add(GameSceneType.GameDressingRoom, "city/game_dressing_room.scene"); //换衣间游戏场景
            htblScenes.Add(GameSceneType.GameFightUnDead, "city/game_fight_undead.scene"); //打僵尸游戏场景

            Game.Instance().MessageProcessor.EvnOnReceiveChiefRolePlayerSwitchScene -= new MessageProcessor.Delegate_ChiefRolePlayerSwitchScene(OnChiefPlayerSwitchScene);
            // Removing before adding leaves exactly one subscription, even if the handler was
            // already attached.
            Game.Instance().MessageProcessor.EvnOnReceiveChiefRolePlayerSwitchScene += new MessageProcessor.Delegate_ChiefRolePlayerSwitchScene(OnChiefPlayerSwitchScene);
        }

        /// <summary>
        /// Example: the server name "city/cinema.scene" is found in the table as Cinema, which
        /// gives the level "CJ_YingYuan_01". That level is stored and the loading level is started.
        /// A name that resolves to nothing is still stored, as an empty string.
        /// </summary>
        private void OnChiefPlayerSwitchScene(string strSceneName)
        {
            if (EvnOnBeforeLoadScene != null)
            {
                EvnOnBeforeLoadScene();
            }

            string strSceneLevelName = GetSceneLevelNameBySceneName(strSceneName);
            loadSceneInfo.sceneName = strSceneLevelName;
            // Unlike LoadLevelAsync, a switch started by the server always stores activation off.
            loadSceneInfo.bActivation = false;

            Application.LoadLevel(SCENE_LEVEL_NAME_LOAD_SCENE);
            Game.Instance().GameSceneManager.LoadedSceneName = strSceneLevelName;
        }

        /// <summary>
        /// Must be paired with LoadLevelComplate; without the completion call, every later switch
        /// request is dropped.
        /// </summary>
        public void LoadingLevel()
        {
            levelLoadComplate = false;
        }

        public void LoadLevelComplate()
        {
            levelLoadComplate = true;
        }

        /// <summary>
        /// Because the table is keyed by type, it is searched value by value. The first matching
        /// key goes through GetSceneLevelName, and the prefix checks run only when no value
        /// matched. Example: "TOFBBossModeScene_7" has no table entry and matches only the second
        /// prefix, so the result is the TOFB boss level. A name that matches nothing returns an
        /// empty string.
        /// </summary>
        public string GetSceneLevelNameBySceneName(string strSceneName)
        {
            string strSceneLevelName = string.Empty;
            IDictionaryEnumerator enumerator = htblScenes.GetEnumerator();
            while (enumerator.MoveNext())
            {
                if ((enumerator.Value as string).Equals(strSceneName))
                {
                    // The cast unboxes the stored key through int, which needs GameSceneType's
                    // underlying type to be int.
                    GameSceneType type = (GameSceneType)((int)enumerator.Key);
                    strSceneLevelName = GetSceneLevelName((uint)type);
                    break;
                }
            }
            if (string.IsNullOrEmpty(strSceneLevelName))
            {
                if (strSceneName.StartsWith(DYNAMIC_SCENE_PREFIX_TOFB))//斩妖除魔场景
                {
                    strSceneLevelName = SCENE_LEVEL_NAME_TOFB_SCENE;
                }
                if (strSceneName.StartsWith(DYNAMIC_SCENE_PREFIX_TOFBBOSSMODE))//斩妖除魔场景
                {
                    strSceneLevelName = SCENE_LEVEL_NAME_TOFBBOSSMODE_SCENE;
                }
                if (strSceneName.StartsWith(DYNAMIC_SCENE_PREFIX_CHAT_ROOM))//聊天室场景
                {
                    strSceneLevelName = SCENE_LEVEL_NAME_CHAT_ROOM_SCENE;
                }
                if (strSceneName.StartsWith(DYNAMIC_SCENE_PREFIX_SYDENO))
                {
                    strSceneLevelName = SCENE_LEVEL_NAME_SYDENO;
                }
            }
            return strSceneLevelName;
        }

        /// <summary>
        /// Values listed in the switch win; any other value is checked against the ranges, both
        /// ends inclusive. Example: 15000 gives the TOFB level, 150000 the chat room level, and
        /// 50000 an empty string. The TOFB boss and SYDENO levels cannot be reached by number.
        /// </summary>
        public string GetSceneLevelName(uint nSceneType)
        {
            string strSceneLevelName = string.Empty;

            switch (nSceneType)
            {
                case (uint)GameSceneType.HomeBoy1:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_BOY_1;
                    break;
                case (uint)GameSceneType.HomeBoy2:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_BOY_2;
                    break;
                case (uint)GameSceneType.HomeBoy3:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_BOY_3;
                    break;
                case (uint)GameSceneType.HomeBoy4:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_BOY_4;
                    break;
                case (uint)GameSceneType.HomeBoy5:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_BOY_5;
                    break;
                case (uint)GameSceneType.HomeGirl1:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_GIRL_1;
                    break;
                case (uint)GameSceneType.HomeGirl2:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_GIRL_2;
                    break;
                case (uint)GameSceneType.HomeGirl3:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_GIRL_3;
                    break;
                case (uint)GameSceneType.HomeGirl4:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_GIRL_4;
                    break;
                case (uint)GameSceneType.HomeGirl5:
                    strSceneLevelName = SCENE_LEVEL_NAME_HOME_GIRL_5;
                    break;
                case (uint)GameSceneType.SquareCliff:
                    strSceneLevelName = SCENE_LEVEL_NAME_SQUARE_CLIFF;
                    break;
                case (uint)GameSceneType.SquareGreatTower:
                    strSceneLevelName = SCENE_LEVEL_NAME_SQUARE_GREAT_TOWER;
                    break;
                case (uint)GameSceneType.SquareSeaWorld:
                    strSceneLevelName = SCENE_LEVEL_NAME_SQUARE_SEA_WORLD;
                    break;
                case (uint)GameSceneType.SquareAirIsland:
                    strSceneLevelName = SCENE_LEVEL_NAME_SQUARE_AIR_ISLAND;
                    break;
                case (uint)GameSceneType.SquareSaltLake:
                    strSceneLevelName = SCENE_LEVEL_NAME_SQUARE_SALT_LAKE;
                    break;
                case (uint)GameSceneType.SquareKingdomGate:
                    strSceneLevelName = SCENE_LEVEL_NAME_SQUARE_KINGDOMGATE;
                    break;
                case (uint)GameSceneType.SquareCarnivalHall:
                    strSceneLevelName = SCENE_LEVEL_NAME_SQUARE_CARNIVAL_HALL;
                    break;
                case (uint)GameSceneType.Cinema:
                    strSceneLevelName = SCENE_LEVEL_NAME_CINEMA;
                    break;
                case (uint)GameSceneType.PrivateCinema:
                    strSceneLevelName = SCENE_LEVEL_NAME_PRIVATECINEMA;
                    break;
                case (uint)GameSceneType.SquareMainCity:
                    strSceneLevelName = SCENE_LEVEL_NAME_SQUARE_MAIN_CITY;
                    break;
                case (uint)GameSceneType.GameMazeRunEasy:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_MAZE_RUN_EASY;
                    break;
                case (uint)GameSceneType.GameMazeRunNormal:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_MAZE_RUN_NORMAL;
                    break;
                case (uint)GameSceneType.GameMazeRunHard:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_MAZE_RUN_HARD;
                    break;
                case (uint)GameSceneType.GameMazeTreasureEasy:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_MAZE_TREASURE_EASY;
                    break;
                case (uint)GameSceneType.GameMazeTreasureNormal:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_MAZE_TREASURE_NORMAL;
                    break;
                case (uint)GameSceneType.GameMazeTreasureHard:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_MAZE_TREASURE_HARD;
                    break;
                case (uint)GameSceneType.GameSwayHammer:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_SWAY_HAMMER;
                    break;
                case (uint)GameSceneType.GameEndlessRunner:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_ENDLESS_RUNNER;
                    break;
                case (uint)GameSceneType.GameCazyMaze:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_CAZY_MAZE;
                    break;
                case (uint)GameSceneType.GameDressingRoom:
                    strSceneLevelName = SCENE_LEVEL_NAME_DRESSING_ROOM;
                    break;
                 case (uint)GameSceneType.GameFightUnDead:
                    strSceneLevelName = SCENE_LEVEL_NAME_GAME_FIGHT_UNDEAD;
                    break;
                default:
                    break;
            }

            // The range checks apply only after the switch found nothing, so a listed type is
            // never overridden by a range.
            if (string.IsNullOrEmpty(strSceneLevelName))
            {
                if (nSceneType >= 10000 && nSceneType <= 20000)	//斩妖除魔场景
                {
                    strSceneLevelName = SCENE_LEVEL_NAME_TOFB_SCENE;
                }
                if (nSceneType >= 100000 && nSceneType <= 200000)	//聊天室场景
                {
                    strSceneLevelName = SCENE_LEVEL_NAME_CHAT_ROOM_SCENE;
                }
            }
            return strSceneLevelName;
        }

        /// <summary>
        /// Reverse of GetSceneLevelName by exact, case-sensitive comparison, first match wins. The
        /// shared TOFB, chat room and SYDENO levels, login and create-role all give Unknown.
        /// </summary>
        public GameSceneType GetSceneLevelType(string strSceneName)
        {
            GameSceneType sceneType = GameSceneType.Unknown;

            if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_BOY_1))
                sceneType = GameSceneType.HomeBoy1;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_BOY_2))
                sceneType = GameSceneType.HomeBoy2;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_BOY_3))
                sceneType = GameSceneType.HomeBoy3;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_BOY_4))
                sceneType = GameSceneType.HomeBoy4;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_BOY_5))
                sceneType = GameSceneType.HomeBoy5;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_GIRL_1))
                sceneType = GameSceneType.HomeGirl1;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_GIRL_2))
                sceneType = GameSceneType.HomeGirl2;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_GIRL_3))
                sceneType = GameSceneType.HomeGirl3;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_GIRL_4))
                sceneType = GameSceneType.HomeGirl4;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_HOME_GIRL_5))
                sceneType = GameSceneType.HomeGirl5;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_SQUARE_CLIFF))
                sceneType = GameSceneType.SquareCliff;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_SQUARE_GREAT_TOWER))
                sceneType = GameSceneType.SquareGreatTower;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_SQUARE_SEA_WORLD))
                sceneType = GameSceneType.SquareSeaWorld;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_SQUARE_AIR_ISLAND))
                sceneType = GameSceneType.SquareAirIsland;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_SQUARE_SALT_LAKE))
                sceneType = GameSceneType.SquareSaltLake;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_SQUARE_KINGDOMGATE))
                sceneType = GameSceneType.SquareKingdomGate;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_SQUARE_CARNIVAL_HALL))
                sceneType = GameSceneType.SquareCarnivalHall;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_CINEMA))
                sceneType = GameSceneType.Cinema;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_SQUARE_MAIN_CITY))
                sceneType = GameSceneType.SquareMainCity;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_MAZE_RUN_EASY))
                sceneType = GameSceneType.GameMazeRunEasy;//迷宫游戏场景（逃生_简单）
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_MAZE_RUN_NORMAL))
                sceneType = GameSceneType.GameMazeRunNormal;//迷宫游戏场景（逃生_困难）
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_MAZE_RUN_HARD))
                sceneType = GameSceneType.GameMazeRunHard;//迷宫游戏场景（逃生_地狱）
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_MAZE_TREASURE_EASY))
                sceneType = GameSceneType.GameMazeTreasureEasy;//迷宫游戏场景（夺宝_简单）
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_MAZE_TREASURE_NORMAL))
                sceneType = GameSceneType.GameMazeTreasureNormal;//迷宫游戏场景（夺宝_困难）
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_MAZE_TREASURE_HARD))
                sceneType = GameSceneType.GameMazeTreasureHard;//迷宫游戏场景（夺宝_地狱）
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_SWAY_HAMMER))
                sceneType = GameSceneType.GameSwayHammer;//打白锤游戏场景
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_ENDLESS_RUNNER))
                sceneType = GameSceneType.GameEndlessRunner;//无尽跑酷游戏场景
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_CAZY_MAZE))
                sceneType = GameSceneType.GameCazyMaze;//疯潮迷宫游戏场景
            else if (strSceneName.CompareTo(SCENE_LEVEL_NAME_DRESSING_ROOM) == 0)
                sceneType = GameSceneType.GameDressingRoom;
            else if (strSceneName.Equals(SCENE_LEVEL_NAME_GAME_FIGHT_UNDEAD))
                sceneType = GameSceneType.GameFightUnDead;//打僵尸游戏场景

            return sceneType;
        }

        /// <summary>
        /// Returns an empty string for types without a table entry, and before Initialize runs.
        /// </summary>
        public string GetSceneName(GameSceneType type)
        {
            string strSceneName = string.Empty;
            if (htblScenes.ContainsKey(type))
            {
                strSceneName = htblScenes[type] as string;
            }
            return strSceneName;
        }

        /// <summary>
        /// Does nothing when the named level is already the last one requested; otherwise it
        /// resolves the name to a type and sends the request.
        /// </summary>
        private void SwitchScene(string strSceneName, string strPossession)
        {
            //若正处于主角要切换的这个场景中，则不切换
            if (LoadedSceneName.Equals(strSceneName))
            {
                return;
            }

            GameSceneType type = GetSceneLevelType(strSceneName);
            SwitchScene(type, strPossession);
        }

        /// <summary>
        /// Drops the request, with only a log, while a load is in progress; nothing queues it.
        /// Characters and delayed NPCs are deleted before the packet is sent, and
        /// ChiefRoleSwitchScene is set after it. The packet carries the server scene name, the
        /// possession string and the numeric type, and the name is empty for types without a table
        /// entry.
        /// </summary>
        private void SwitchScene(GameSceneType type, string strPossession)
        {
            if (!LevelLoadComplate)
            {
                Debug.Log("waiting for loadlevel...");
                return;
            }

            Game.Instance().CharacterManager.DeleteAllCharacter();
            Game.Instance().CharacterManager.DeleteAllDelayNPC();

            NetPacket_IntStringString packet = new NetPacket_IntStringString((ushort)NetPacketDef.SwitchScene);
            packet.strFirst = GetSceneName(type);
            packet.strSecond = strPossession;
            packet.nValue = (int)type;
            Game.Instance().SendPacket(packet);

            Game.Instance().CharacterManager.ChiefRoleSwitchScene = true;
        }

        /// <summary>
        /// Confirm callback of the data-traffic prompt. The message box passes back the two ints
        /// packed by EnterScene: the scene type, and 1 or 0 for the house flag. The holo map UI is
        /// re-enabled before the scene is entered.
        /// </summary>
        private void OnOK(int nParam1, int nParam2)
        {
            UIBase ui = Game.Instance().UIManager.Controller.GetUI(UIType.UIT_HoloMap_Square);
            if (ui != null)
            {
                ui.usingThis = true;
            }
            DoEnterScene((GameSceneType)nParam1, nParam2 > 0);
        }
        /// <summary>
        /// Only re-enables the holo map UI; the scene is not entered.
        /// </summary>
        private void OnCancel()
        {
            UIBase ui = Game.Instance().UIManager.Controller.GetUI(UIType.UIT_HoloMap_Square);
            if (ui != null)
            {
                ui.usingThis = true;
            }
        }
        /// <summary>
        /// Only the Android and Windows editor cases do anything; other platforms fall through the
        /// switch without entering. On Android in download mode, the user is asked to confirm when
        /// the scene file still needs downloading and Wi-Fi is off, and the scene is entered from
        /// OnOK.
        /// </summary>
        public void EnterScene(GameSceneType type, bool isHouseScene = false)
        {
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    if (Game.Instance().UpdateManager.DownloadMode)
                    {
                        // Example: Cinema gives "city/cinema.scene", which gives "CJ_YingYuan_01",
                        // and the scene download extension is appended to make the file name
                        // checked.
                        string strSceneLevelName = GetSceneLevelNameBySceneName(GetSceneName(type)) + UpdateManager.GetDownloadFileExt(EDownloadFileType.DownloadFileType_Scene);
                        //当前网络并非WIFI，给出流量消耗提示
                        if (Game.Instance().UpdateManager.IsNeedDownload(strSceneLevelName)
                            && !Game.Instance().UnitManager.Image.IsNetworkWIFI())
                        {
                            UIBase ui = Game.Instance().UIManager.Controller.GetUI(UIType.UIT_HoloMap_Square);
                            if (ui != null)
                            {
                                // The holo map stays disabled while the prompt is open; OnOK or
                                // OnCancel turns it back on.
                                ui.usingThis = false;
                            }

                            string strInfo = "需要下载游戏资源,当前不是Wi-Fi网络，将产生流量费用,确认下载吗?";
                            // The type and the house flag travel as the two int parameters so that
                            // OnOK can rebuild them.
                            Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_MessageBoxCtrl3D_3, new UI_MessageBos_Parameter(strInfo, "okcancel", OnOK, OnCancel, (int)type, isHouseScene ? 1 : 0, false));
                        }
                        else
                            DoEnterScene(type, isHouseScene);
                    }
                    else
                        DoEnterScene(type, isHouseScene);
                    break;
                case RuntimePlatform.WindowsEditor:
                    DoEnterScene(type, isHouseScene);
                    break;
            }
        }
        /// <summary>
        /// For a house scene, EnterSelfScene is skipped and only the switch request goes out, with
        /// the possession string taken from the chief player's info.
        /// </summary>
        private void DoEnterScene(GameSceneType type, bool isHouseScene = false)
        {
            if (!isHouseScene)
            {
                //开始切换场景时,向服务器发送主角退出场景的消息
                Game.Instance().CharacterManager.EnterSelfScene();
            }
            SwitchScene(type, Game.Instance().CharacterManager.ChiefPlayerInfo.strScenePossession);
        }

        /// <summary>
        /// Each id maps to one scene type: 100 to 102 give the run mazes and 200 to 202 the
        /// treasure mazes, in the same order; any other unlisted id gives Unknown. Example: 201
        /// gives GameMazeTreasureNormal.
        /// </summary>
        public static GameSceneType GetMazeSceneType(int id)
        {
            switch (id)
            {
                case 100:
                    return GameSceneType.GameMazeRunEasy;//迷宫游戏场景（逃生_简单）
                case 101:
                    return GameSceneType.GameMazeRunNormal;//迷宫游戏场景（逃生_困难）
                case 102:
                    return GameSceneType.GameMazeRunHard;//迷宫游戏场景（逃生_地狱）
                case 200:
                    return GameSceneType.GameMazeTreasureEasy;//迷宫游戏场景（夺宝_简单）
                case 201:
                    return GameSceneType.GameMazeTreasureNormal;//迷宫游戏场景（夺宝_困难）
                case 202:
                    return GameSceneType.GameMazeTreasureHard;//迷宫游戏场景（夺宝_地狱）
                case 300:
                    return GameSceneType.GameSwayHammer;//打白锤游戏场景
                case 400:
                    return GameSceneType.GameEndlessRunner;//无尽跑酷游戏场景
                case 500:
                    return GameSceneType.GameCazyMaze;//疯潮迷宫游戏场景
                case 600:
                    return GameSceneType.GameFightUnDead;//打僵尸游戏场景
                default:
                    return GameSceneType.Unknown;
            }
        }

        /// <summary>
        /// The name aside, this records the target and the activation flag in loadSceneInfo and
        /// switches synchronously to the loading level, which receives the target only through
        /// loadSceneInfo.
        /// </summary>
        public void LoadLevelAsync(string strLevelName, bool bActivation)
        {
            loadSceneInfo.sceneName = strLevelName;
            loadSceneInfo.bActivation = bActivation;

            Game.Instance().GameSceneManager.LoadedSceneName = strLevelName;

		    Application.LoadLevel(SCENE_LEVEL_NAME_LOAD_SCENE);
        }


        public void LoadLevelAsync(GameSceneType sceneType, bool bActivation)
        {
            string strLevelName = GetSceneLevelName((uint)sceneType);
            // A type that maps to no level name is ignored, and no load starts.
            if (!string.IsNullOrEmpty(strLevelName))
            {
                LoadLevelAsync(strLevelName, bActivation);
            }
        }

        public void EnterRandomHouse()
        {
            // The request has no body, and nothing here waits for a reply.
            NetPacket_Null packet = new NetPacket_Null((ushort)NetPacketDef.EnterRandomHouseRequest);
            Game.Instance().SendPacket(packet);
        }

        public void EnterChiefHouse()
        {
            // Does nothing when the chief player's info is not set.
            if (Game.Instance().CharacterManager.ChiefPlayerInfo != null)
            {
                EnterHouse(Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName);
            }
        }

        public void EnterHouse(string strName)
        {
            NetPacket_HouseInfo_Request packet = new NetPacket_HouseInfo_Request((ushort)NetPacketDef.HouseInfoRequest);
            // The name is lowercased before sending, so names that differ only in case give the
            // same request.
            packet.characterName = strName.ToLower();
            Game.Instance().SendPacket(packet);
        }

        public static bool IsHouseScene(uint nSceneID)
        {
            // Relies on HomeBoy1 to HomeGirl5 forming one contiguous numeric block in
            // GameSceneType; both ends are inclusive.
            if (nSceneID >= (uint)GameSceneType.HomeBoy1 && nSceneID <= (uint)GameSceneType.HomeGirl5)
            {
                return true;
            }
            return false;
        }

        public static GameSceneType GetHouseSceneType(uint nHouseID)
        {
            // A house id is used directly as the GameSceneType value, with no range check; check
            // it with IsHouseScene first.
            return (GameSceneType)nHouseID;
        }
    }
}
