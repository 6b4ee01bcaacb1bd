/*
 * Drives the client's main loop as a persistent Unity component. Each frame it adjusts NPC display
 * distance and count to the measured frame rate, processes input, updates media and image units
 * and dispatches received packets. It also sends a ping every three seconds while connected,
 * pushes outgoing packets and checks for a cut connection every 30 frames. The static SP holds the
 * live instance. House-sync messages switch to the house scene when outside the login,
 * role-creation and loading scenes.
 */
using System;
using UnityEngine;
using GarviTor.Net;

namespace GarviTor
{
    public class realTime : MonoBehaviour
    {
        public GameObject prefabMessageBox;
        public GameObject messageBox2D;
        public static long lastPingTime = 0;
        public static long lastPingTime2 = 0;
        public float watchNPCTime = 0;
        public GameObject prefabFloatingText;
        public GameObject prefabTearOfFamousBrand;
        public GameObject prefabDummy;
        public GameObject prefabCharacterShadow;
        public GameObject GOThirdPersonalViewer;
        /// <summary>
        /// Static handle to the live instance, replaced in Awake.
        /// </summary>
        public static realTime SP = null;
        protected void Awake()
        {
            // A newer instance immediately destroys the previous instance's whole GameObject, so
            // the most recently awakened component is the one kept. DontDestroyOnLoad then keeps
            // it across scene loads.
            if ((SP != null) && (SP != this) && (SP.gameObject != null))
            {
                DestroyImmediate(SP.gameObject);
            }
            SP = this;
            DontDestroyOnLoad(gameObject);
        }
        int m_nLogicTimes = 0;

		GameObject GOCurrentPlayer = null;
		
		public bool disconnect = true;
		
        void Start ()
        {

            // The ping timer starts at now, so the first ping goes out about three seconds after
            // Start.
            lastPingTime = System.DateTime.Now.Ticks;
            lastPingTime2 = System.DateTime.Now.Ticks;
            lastInterval = Time.realtimeSinceStartup;
            frames = 0;
            // Subscribed here and removed in OnDestroy, so a destroyed component is not left
            // attached to the message processor.
            Game.Instance().MessageProcessor.EvnOnReceiveSyncHouseInfo += HandleEvnOnReceiveSyncHouseInfo;
        }

        void HandleEvnOnReceiveSyncHouseInfo (string strCharacterID, GarviTor.Common.HouseInfo houseInfo)
        {
            // In the login, role-creation and loading scenes the message is ignored.
            if (Application.loadedLevelName != Manager.GameSceneManager.SCENE_LEVEL_NAME_LOGIN
                && Application.loadedLevelName != Manager.GameSceneManager.SCENE_LEVEL_NAME_CREAT_ROLE
                && Application.loadedLevelName != Manager.GameSceneManager.SCENE_LEVEL_NAME_LOAD_SCENE)
            {
                Game.Instance().CharacterManager.ChiefPlayerInfo.strScenePossession = strCharacterID;
                Game.Instance().GameSceneManager.EnterScene(Manager.GameSceneManager.GetHouseSceneType(houseInfo.nHouseID), true);
            }
        }

        void OnApplicationPause()
        {

        }

        #region  FPS
        public float currFPS { get; set; }
        float updateInterval = 1.0f;
        double lastInterval = 0;
        int frames = 0;
        private float lastFPS = 0;
        /// <summary>
        /// Every call counts a frame. Once more than updateInterval (1 s) has passed, the rate is
        /// frames divided by elapsed seconds; 45 frames in 1.5 s gives 30.
        /// </summary>
        void CalcuateFPS()
        {
            ++frames;
            float timenow = Time.realtimeSinceStartup;
            if (timenow > lastInterval + updateInterval)
            {
                currFPS = (float)(frames / (timenow - lastInterval));
                frames = 0;
                lastInterval = timenow;
                Camera camera = null;
                if (GameObject.FindGameObjectWithTag("Head"))
                {
                    camera = GameObject.FindGameObjectWithTag("Head").transform.GetChild(0).GetChild(0).GetComponent<Camera>();
                }
                // With no camera under the object tagged Head, the method stops here, after the
                // counters reset but before lastFPS is updated.
                if (camera == null)
                {
                    return;
                }
                // Built once: one row per table record, plus a final row with limit 10000, the
                // camera's far clip distance and 500 NPCs. Any rate under 10000 therefore matches
                // some row.
                if (sData == null)
                {
                    int num = Game.Instance().TableManager.getLimitTable.GetRecordNum();
                    sData = new ControlData[num + 1];
                    for (int i = 0; i < num; ++i)
                    {
                        Manager.FpsLimitTable.ItemInfo item = Game.Instance().TableManager.getLimitTable.GetItemInfo(i);
                        if (item == null)
                        {
                            throw new Exception("check fpscontroldata.xml for valid");
                        }
                        sData[i].fFpsLimit = item.fpsLimit;
                        sData[i].fDistance = item.distance;
                        sData[i].nShowNum = item.shownum;
                    }
                    sData[num].fFpsLimit = 10000.0f;
                    sData[num].fDistance = camera.farClipPlane;
                    sData[num].nShowNum = 500;
                }
                if (sData != null)
                {
                    for (int i = 0; i < sData.Length; ++i)
                    {
                        // Picks the first row, in table order, whose limit exceeds the current
                        // rate.
                        if (currFPS < sData[i].fFpsLimit)
                        {
                            // A row more than two above the previous level sets the distance
                            // halfway between rows i-1 and i; distances 30 and 50 give 40. i-1 is
                            // valid because nFpsLevel starts at 0 and only takes loop indices, so
                            // i is at least 3 here.
                            if (i > nFpsLevel + 2)
                            {
                                Manager.CharacterManager.fNpcShowDistance = ((sData[i].fDistance - sData[i - 1].fDistance) * 0.5f) + sData[i - 1].fDistance;
                                Manager.CharacterManager.nNpcShowNum = sData[i].nShowNum;
                            }
                            else if (i < nFpsLevel)
                            {
                                // A row below the previous level applies that row's distance and
                                // count directly.
                                Manager.CharacterManager.fNpcShowDistance = sData[i].fDistance;
                                Manager.CharacterManager.nNpcShowNum = sData[i].nShowNum;
                            }
                            else if(i == nFpsLevel && currFPS > lastFPS + 5.0f)
                            {
                                // On the same row with the rate up more than 5 since the last
                                // sample, the distance moves halfway toward the row's value. A
                                // rise of one or two rows, or a steady rate, leaves the settings
                                // unchanged.
                                Manager.CharacterManager.fNpcShowDistance += (sData[i].fDistance - Manager.CharacterManager.fNpcShowDistance) * 0.5f;
                                Manager.CharacterManager.nNpcShowNum = sData[i].nShowNum;
                            }
                            nFpsLevel = i;
                            break;
                        }
                    }

                    // Distance is capped at the far clip plane and count at 500 before NPC
                    // visibility is refreshed.
                    Manager.CharacterManager.fNpcShowDistance = Math.Min(camera.farClipPlane, Manager.CharacterManager.fNpcShowDistance);
                    Manager.CharacterManager.nNpcShowNum = Math.Min(500.0f, Manager.CharacterManager.nNpcShowNum);
                    Game.Instance().CharacterManager.RefreshNpcShowByNum();
                }
                lastFPS = currFPS;
            }
        }

		public static bool bInitFpsTable =false;
		public ControlData[] sData;
		public int nFpsLevel;
        #endregion

        /// <summary>
        /// Incoming packets are dispatched before the ping and the send step, so a packet queued by
        /// a handler can go out in the same frame.
        /// </summary>
        void Update()
        {
            CalcuateFPS();

            Game.Instance().InputManager.ProcessKeyPressed();

            Game.Instance().UnitManager.Media.Update();
			Game.Instance().UnitManager.Image.Update();
            
            Game.Instance().ReceiveMessageQueue.ProcessData();

            long nNewTime = System.DateTime.Now.Ticks;

            // Ticks are 100 ns, so dividing by 10,000,000 gives seconds; a ping goes out every 3
            // seconds carrying the send time, only while connected (a queued ping would carry a
            // stale time).
            if ((nNewTime - lastPingTime) / 10000000 >= 3 && Game.Instance().IsConnect())
            {
                //3秒发一次
                Net.NetPacket_Ping pingPacket = new Net.NetPacket_Ping();
                // The timer restarts only when a ping is actually sent. After a disconnection, the
                // next ping therefore goes out on the first connected frame.
                lastPingTime = nNewTime;
                pingPacket.m_nClientTime = (UInt64)nNewTime;
                Game.Instance().SendPacket(pingPacket);
            }
            Game.Instance().SendMessageQueue.ProcessSend();

            // ------------定时器处理-------------
            m_nLogicTimes++;
            // Runs once every 30 frames, first on frame 10. On a cut, Disconnect is called before
            // OnNetCutThis.
            if (m_nLogicTimes % 30 == 10)
            {
                if (Game.Instance().IsCut())
                {
                    Debug.Log("net=============Cut");
                    Game.Instance().Disconnect();
                    Game.Instance().OnNetCutThis();
                }
            }
            // ------------定时器处理-------------


        }

        protected void OnApplicationQuit()
        {
            StopAllCoroutines();
            Game.Instance().Disconnect();
        }

        public void OnLevelWasLoaded(int level)
        {
            Game.Instance().StateManager.OnLevelWasLoaded(level);
        }
        public void SetThirdViewerProperty(Vector3 vPos, Vector3 vFowardDir)
        {
            // Does nothing while no viewer object is assigned.
            if (GOThirdPersonalViewer != null)
            {
                GOThirdPersonalViewer.transform.position = vPos;
                GOThirdPersonalViewer.transform.forward = vFowardDir;
            }
        }

        public void SetCurrentPlayerGameObject(GameObject goPlayer)
        {
        }

        void  OnDestroy()
        {
            // Undoes the Start subscription and releases the unit manager.
            Game.Instance().MessageProcessor.EvnOnReceiveSyncHouseInfo -= HandleEvnOnReceiveSyncHouseInfo;
            Game.Instance().UnitManager.Release();
        }
    }
}
