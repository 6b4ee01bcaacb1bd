/*
 * Builds and places the other characters of a loaded scene (player avatars, the house maid and the
 * house owner) in response to network events, through a throttled per-frame queue. Event handlers
 * and AddNPC wrap AddNPCFucn in Task objects named after the character and keep them in two lists,
 * loadNpcTask and loadModelTask. Update calls LoadNpc, which starts at most one task from each
 * list per frame with a minimum real-time spacing, and HandleOnDeleteNPC drops pending tasks by
 * name. Each task creates a dummy or a dressed model, and GetNpcPos and AttachComponents then
 * place it and add UI, colliders and animation by NpcType before it is registered with
 * CharacterManager. OnLevelWasLoaded positions the chief role, sends the load-complete and query
 * packets, and sets sceneLoadComplate, which lets Update drain the delayed-player queue.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.Net;
using GarviTor.UI;
using UnityEngine.UI;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using CharacterInfo = GarviTor.Common.CharacterInfo;


namespace GarviTor.Scene
{
    public class NormalScene : MonoBehaviour
    {
        public object syncObject = new object();
        public GameObject ChiefRoleObject;//主角游戏体
        public int sceneIndex;//这个场景编号
        //场景自己属性
        public bool isPlayerHouse;//是否是有主人的场景
        /// <summary>
        /// Set from the chief player's strScenePossession in OnLevelWasLoaded, and compared with
        /// player names ignoring case to tell whether the chief player owns the current house.
        /// </summary>
        public string territory = string.Empty;//场景主人
        private Vector3 playerPos = new Vector3();//保存角色位置

        //新增加的保存数据
        public GameObject bornPos;//主角出生位置
        public Transform saidServantPos;//女仆出生位置
        /// <summary>
        /// Read without a null check by the host dress handler and by GetNpcPos for the Self type,
        /// so a house scene needs it assigned.
        /// </summary>
        public Transform hostPos = null;//主人出生位置

        //场景加载完毕标记
        private bool sceneLoadComplate;

        //延迟加载玩家
        private Queue<CharacterInfo> queueDelayPlayer;

        //UI组合
        public GameObject statusBar;//聊天气泡
        public GameObject maidUI;//管家的提示牌

        /// <summary>
        /// Holds pending dressed-model loads from HandleEvnOnRefreshNpcShow; each entry is a Task
        /// named after its character and waits here until LoadNpc starts it. Every shown access to
        /// this list and to loadNpcTask happens under a lock on the list itself.
        /// </summary>
        public List<Task> loadModelTask = new List<Task>();
        /// <summary>
        /// Holds pending loads from AddNPC and from refreshes that don't ask for a model; LoadNpc
        /// drains it with a shorter spacing than loadModelTask.
        /// </summary>
        public List<Task> loadNpcTask = new List<Task>();

        /// <summary>
        /// Half-width of the random spawn square around bornPos outside houses, and the radius of
        /// the editor gizmo. Because the bounds are ints, Random.Range(-3, 3) uses the integer
        /// overload, whose upper bound is exclusive, so each offset is one of -3 to 2.
        /// </summary>
        public static readonly int random_burn_offset = 3;

        private void Start()
        {
            Debug.Log(transform);
            // Every subscription made here has a matching removal in OnDestroy, so a new handler
            // needs a removal added there as well.
            Game.Instance().MessageProcessor.EvnOnReceivePlayerEnterScene += OnPlayerEnterScene;

            //输入监听器
            Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;

            // EvnOnRefreshNpcShow and EvnOnDeleteNPC are added here and removed in
            // OnDestroy.
            Game.Instance().CharacterManager.EvnOnDynamicCreateCharacterDone += OnDynamicCreateCharacterDone;
            Game.Instance().MessageProcessor.EvnOnReceiveSaidServantDressInfo += HandleEvnOnReceiveSaidServantDressInfo;
            Game.Instance().MessageProcessor.EvnOnReceiveHostDressInfo += HandleEvnOnReceiveHostDressInfo;
            // The change-suit event reuses the dress handler, so a new suit for the maid goes
            // through the same AddNPC path as the first dress.
            Game.Instance().MessageProcessor.EvnOnReceiveSaidServantChangeSuitInfo += HandleEvnOnReceiveSaidServantDressInfo;

            Game.Instance().CharacterManager.EvnOnRefreshNpcShow += HandleEvnOnRefreshNpcShow;
            Game.Instance().MessageProcessor.EvnOnDeleteNPC += HandleOnDeleteNPC;

            // Update drains this queue one entry per frame once the scene has loaded.
            queueDelayPlayer = Game.Instance().CharacterManager.DelayPlayer;
        }

        private void OnDrawGizmos()
        {
            Gizmos.color = Color.yellow;
            Gizmos.DrawWireSphere(transform.position, random_burn_offset);
        }

        private void Awake()
        {
            // Runs before Start and before OnLevelWasLoaded moves ChiefRoleObject; it relies on
            // the chief role carrying the Player tag.
            ChiefRoleObject = GameObject.FindGameObjectWithTag("Player");
        }
        private void OnDestroy()
        {
            Game.Instance().MessageProcessor.EvnOnReceivePlayerEnterScene -= OnPlayerEnterScene;
            Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
            Game.Instance().CharacterManager.EvnOnDynamicCreateCharacterDone -= OnDynamicCreateCharacterDone;
            Game.Instance().MessageProcessor.EvnOnReceiveSaidServantDressInfo -= HandleEvnOnReceiveSaidServantDressInfo;
            Game.Instance().MessageProcessor.EvnOnReceiveSaidServantChangeSuitInfo -= HandleEvnOnReceiveSaidServantDressInfo;
            Game.Instance().MessageProcessor.EvnOnReceiveHostDressInfo -= HandleEvnOnReceiveHostDressInfo;
            Game.Instance().CharacterManager.EvnOnRefreshNpcShow -= HandleEvnOnRefreshNpcShow;
            Game.Instance().MessageProcessor.EvnOnDeleteNPC -= HandleOnDeleteNPC;

        }

        private void HandleEvnOnReceiveHostDressInfo(CharacterInfo info)
        {
            // Only in a house scene. The owner's avatar is forced onto hostPos, with the marker's
            // forward vector stored in the fRotate fields so that LookRotation in AddNPCFucn
            // restores that facing; the info is also kept as CurrentHouseHostInfo.
            if (isPlayerHouse)
            {
                info.fPosX = hostPos.transform.position.x;
                info.fPosY = hostPos.transform.position.y;
                info.fPosZ = hostPos.transform.position.z;
                info.fRotateX = hostPos.transform.forward.x;
                info.fRotateY = hostPos.transform.forward.y;
                info.fRotateZ = hostPos.transform.forward.z;
                Game.Instance().CharacterManager.CurrentHouseHostInfo = info;
                AddNPC(info);
            }
        }

        private void HandleEvnOnReceiveSaidServantDressInfo(CharacterInfo info)
        {
            // Only in a house scene. Renaming the info to SAIDSERVANT_NAME makes GetNpcType treat
            // it as the maid. It is stored as SaidServantInfo only when the chief player's name
            // equals territory ignoring case, that is, in the player's own house.
            if (isPlayerHouse)
            {
                info.nSexTypeID = 1;
                info.strCharacterName = CharacterManager.SAIDSERVANT_NAME;
                if (Game.Instance().CharacterManager.ChiefPlayerInfo != null && Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName.ToLower().CompareTo(territory.ToLower()) == 0)
                {
                    Game.Instance().CharacterManager.SaidServantInfo = info;
                }
                AddNPC(info);
            }
        }

        /// <summary>
        /// 输入键盘响应
        /// </summary>
        /// <param name="key"></param>
        private void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
        {
        }

        /// <summary>
        /// Unity calls this after a level loads. It places the chief role, marks the scene as
        /// loaded and sends the packets that ask the server for dress data and units.
        /// </summary>
        private void OnLevelWasLoaded(int level)
        {
            bool bSetValue= true;
            Game.Instance().UnitManager.ChiefPlayerState.CurrentSceneInfo.IsPersionalScene = (isPlayerHouse == bSetValue);


            // There are two cases. After a scene switch, bResetPos places the role at the stored
            // fPos coordinates and otherwise at bornPos; on first entry the choice is the other
            // way round, with bResetPos choosing bornPos.
            if (Game.Instance().CharacterManager.ChiefRoleSwitchScene)//主角是切换场景的
            {
                // The flag is cleared at once, so the next load counts as a switch only if it is
                // set again.
                Game.Instance().CharacterManager.ChiefRoleSwitchScene = false;
                if (Game.Instance().CharacterManager.ChiefPlayerInfo.bResetPos)
                {
                    ChiefRoleObject.GetComponent<ChiefRoleController>().ResetRotation();
                    ChiefRoleObject.transform.position = new Vector3(Game.Instance().CharacterManager.ChiefPlayerInfo.fPosX, Game.Instance().CharacterManager.ChiefPlayerInfo.fPosY, Game.Instance().CharacterManager.ChiefPlayerInfo.fPosZ);
                }
                else
                {
                    if (ChiefRoleObject != null && bornPos != null)
                    {
                        ChiefRoleObject.transform.position = bornPos.transform.position;
                        if (!isPlayerHouse)
                        {
                            // Outside houses the spawn is scattered on X and Z: offsets of -3 and
                            // 2, for example, put the role at bornPos + (-3, 0, 2). Houses keep
                            // the exact marker.
                            ChiefRoleObject.transform.position += new Vector3((float)Random.Range(-random_burn_offset, random_burn_offset), 0, (float)Random.Range(-random_burn_offset, random_burn_offset));
                        }
                        ChiefRoleObject.transform.localRotation = bornPos.transform.localRotation;
                        ChiefRoleObject.GetComponent<ChiefRoleController>().ResetRotation();
                    }
                }
            }
            else//第一次进场景不是切换场景 
            {
                if (Game.Instance().CharacterManager.ChiefPlayerInfo.bResetPos)
                {
                    ChiefRoleObject.transform.position = bornPos.transform.position;
                    if (!isPlayerHouse)
                    {
                        ChiefRoleObject.transform.position += new Vector3((float)Random.Range(-random_burn_offset, random_burn_offset), 0, (float)Random.Range(-random_burn_offset, random_burn_offset));
                    }
                    ChiefRoleObject.transform.localRotation = bornPos.transform.localRotation;
                    if (ChiefRoleObject.GetComponent<ChiefRoleController>())
                    {
                        ChiefRoleObject.GetComponent<ChiefRoleController>().ResetRotation();
                    }
                }
                else
                {
                    ChiefRoleObject.transform.position = new Vector3(Game.Instance().CharacterManager.ChiefPlayerInfo.fPosX, Game.Instance().CharacterManager.ChiefPlayerInfo.fPosY, Game.Instance().CharacterManager.ChiefPlayerInfo.fPosZ);
                }
            }

            // From here on, Update may start adding delayed players.
            sceneLoadComplate = true;

            // With no dress data yet, the dress list is requested and the load-complete packet is
            // left to SceneLoadSuccessfulTask, which gives the reply at most one frame. Otherwise
            // the packet is sent at once.
            if (Game.Instance().CharacterManager.GetDressDataSize() <= 0)
            {
                //发送拉取女仆衣服
                NetPacket_CreateRoleDress createRoleDress = new NetPacket_CreateRoleDress((ushort)NetPacketDef.GetCreateRoleDressInfo);
                Game.Instance().SendPacket(createRoleDress);
                new Task(SceneLoadSuccessfulTask(), true);
            }
            else
            {
                //发送场景加载成功命令
                NetPacket_SceneLoadSucessful netPkt = new NetPacket_SceneLoadSucessful((ushort)NetPacketDef.SceneLoadSuccessful);
                Game.Instance().SendPacket(netPkt);
            }

            // territory has to be set before the house requests below and before the maid handler
            // compares against it.
            territory = Game.Instance().CharacterManager.ChiefPlayerInfo.strScenePossession;
            NetPacket_Null netPkt_index = new NetPacket_Null((ushort)NetPacketDef.QueryAllUnit);
            Game.Instance().SendPacket(netPkt_index);
            if (isPlayerHouse)//发送主场景主人
            {
                NetPacket_String allPickServantInfo = new NetPacket_String((ushort)NetPacketDef.SaidServantGetDressInfoRequest);
                allPickServantInfo.strValue = territory.ToLower();
                Game.Instance().SendPacket(allPickServantInfo);
                // A house owned by someone else also needs its owner's dress. In the player's own
                // house the chief player's info serves as the host, and no request is sent.
                if (territory.ToLower().CompareTo(Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName.ToLower()) != 0)
                {
                    NetPacket_String otherPlayerHouseInfoPkt = new NetPacket_String((ushort)NetPacketDef.HostGetDressInfoRequest);
                    otherPlayerHouseInfoPkt.strValue = territory.ToLower();
                    Game.Instance().SendPacket(otherPlayerHouseInfoPkt);
                }
                else
                {
                    Game.Instance().CharacterManager.CurrentHouseHostInfo = Game.Instance().CharacterManager.ChiefPlayerInfo;
                }
            }
        }

        private void Update()
        {
            // Adds at most one delayed player per frame, and only once the scene has loaded and
            // dress data exists; a null entry is dequeued and dropped.
            if (sceneLoadComplate && queueDelayPlayer != null && queueDelayPlayer.Count > 0)
            {
                if (Game.Instance().CharacterManager.GetDressDataSize() > 0)
                {
                    CharacterInfo info = queueDelayPlayer.Dequeue();
                    if (info != null)
                    {
                        AddNPC(info);
                    }
                }
            }
            LoadNpc();
        }
        /// <summary>
        /// 玩家进入场景
        /// </summary>
        /// <param name="info"></param>
        private void OnPlayerEnterScene(string strSceneName, CharacterInfo info)
        {
            Debug.Log("-----------EnterLastScene---NormalSceneEnterScene-----------");
            // The scene name is not checked, so every entry event becomes an AddNPC request.
            AddNPC(info);
        }

        private void OnDynamicCreateCharacterDone(GameObject createdObj, CharacterManager.DynamicCreateCharacterInfo createInfo)
        {
            // Only ACT_AddNPC creations are handled. A scene change puts the object at bornPos and
            // otherwise at the info's coordinates; SyncCharacter then takes that spot as its birth
            // position, so the position must be set first. ResetDynamicCharacter runs only when an
            // object was created.
            if (createInfo.addCharacterType == CharacterManager.AddCharacterType.ACT_AddNPC)
            {
                if (createdObj != null)
                {
                    if (createInfo.changeScene)
                    {
                        createdObj.transform.position = bornPos.transform.position;
                    }
                    else
                    {
                        createdObj.transform.position = new Vector3(createInfo.characterInfo.fPosX, createInfo.characterInfo.fPosY, createInfo.characterInfo.fPosZ);
                    }

                    SyncCharacter syncCharacter = createdObj.AddComponent<SyncCharacter>();
                    if (syncCharacter != null)
                    {
                        syncCharacter.SetBurthPosition(createdObj.transform.position);
                        syncCharacter.SetCharacterID(createInfo.characterInfo.nCharacterID);
                        syncCharacter.SetCharacterName(createInfo.characterInfo.strCharacterName);
                    }
                    Game.Instance().CharacterManager.ResetDynamicCharacter();
                }
            }
        }

        /// <summary>
        /// Yields a single frame when dress data is still missing and then sends the packet either
        /// way; it does not loop until the data arrives.
        /// </summary>
        private IEnumerator SceneLoadSuccessfulTask()
        {
            if (Game.Instance().CharacterManager.GetDressDataSize() <= 0)
            {
                yield return null;
            }
            NetPacket_SceneLoadSucessful netPkt = new NetPacket_SceneLoadSucessful((ushort)NetPacketDef.SceneLoadSuccessful);
            Game.Instance().SendPacket(netPkt);
        }

        /// <summary>
        /// Creates the placeholder from realTime.SP.prefabDummy at scale 0.015, which is why child
        /// offsets on a dummy are divided by 0.015 in AttachComponents. It marks the object
        /// NpcShow_Dummy, attaches the info and adds LookAtNPC.
        /// </summary>
        GameObject ShowDummy(ref CharacterInfo info)
        {
            GameObject newNPC = null;
            newNPC = (GameObject)UnityEngine.Object.Instantiate(realTime.SP.prefabDummy);
            if (newNPC != null)
            {
                newNPC.transform.localScale = new Vector3(0.015f, 0.015f, 0.015f);
                NpcShowState showState = newNPC.AddComponent<NpcShowState>();
                showState.showState = NpcShow.NpcShow_Dummy;
                showState.info = info;

                newNPC.AddComponent<LookAtNPC>();
            }
            return newNPC;
        }

        /// <summary>
        /// Builds the dressed model from a generator whose config is ready, keeps unit scale and
        /// marks the object NpcShow_Model.
        /// </summary>
        GameObject ShowModel(ref CharacterGenerator generator, ref CharacterInfo info)
        {
            GameObject newNPC = null;
            newNPC = generator.Generate();
            if (newNPC != null)
            {
                newNPC.transform.localScale = new Vector3(1f, 1f, 1f);
                NpcShowState showState = newNPC.AddComponent<NpcShowState>();
                showState.showState = NpcShow.NpcShow_Model;
                showState.info = info;
            }
            return newNPC;
        }

        /// <summary>
        /// Classifies by exact name: SAIDSERVANT_NAME gives Servant, HOST_NAME gives Self and any
        /// other name gives Other. Tag, position, UI and animation all follow from this result.
        /// </summary>
        NpcType GetNpcType(ref CharacterInfo info)
        {
            NpcType type = NpcType.NpcType_Other;
            if (info.strCharacterName.CompareTo(CharacterManager.SAIDSERVANT_NAME) == 0)
            {
                type = NpcType.NpcType_Servant;
            }
            else if (info.strCharacterName.CompareTo(CharacterManager.HOST_NAME) == 0)
            {
                type = NpcType.NpcType_Self;
            }
            return type;
        }

        Vector3 GetNpcPos(ref CharacterInfo info)
        {
            Vector3 pos = Vector3.zero;
            NpcType type = GetNpcType(ref info);
            // Self always uses hostPos. Other uses bornPos when bResetPos is set and its own
            // coordinates otherwise. Servant uses saidServantPos. A missing bornPos or
            // saidServantPos leaves Vector3.zero.
            switch (type)
            {
                case NpcType.NpcType_Self:
                    pos = hostPos.position;
                    break;
                case NpcType.NpcType_Other:
                    if (info.bResetPos)
                    {
                        if (bornPos != null)
                        {
                            pos = bornPos.transform.position;
                        }
                    }
                    else
                    {
                        pos = new Vector3(info.fPosX, info.fPosY, info.fPosZ);
                    }
                    break;
                case NpcType.NpcType_Servant:
                    if (saidServantPos != null)
                    {
                        pos = saidServantPos.position;
                    }
                    break;
            }

            return pos;
        }

        /// <summary>
        /// Adds per-type children and scripts, then the Animator, and last registers the object
        /// with CharacterManager under the character's name; the early return when no Animator
        /// exists skips that registration.
        /// </summary>
        void AttachComponents(ref GameObject newNPC, ref CharacterInfo info)
        {
            NpcType type = GetNpcType(ref info);
            switch (type)
            {
                case NpcType.NpcType_Self:
                    GameObject hostStatusBar = null;
                    if (statusBar != null)
                    {
                        hostStatusBar = (GameObject)UnityEngine.Object.Instantiate(statusBar);
                    }
                    if (hostStatusBar != null)
                    {
                        hostStatusBar.transform.SetParent(newNPC.transform);
                        // The host's bar gets String.Empty as its state text, so no online state
                        // is passed for the host.
                        hostStatusBar.GetComponent<NPCProcessor>().GetCharacterInfo(info.nCharacterID,
                            info.strCharacterName, info.nSexTypeID, info.strIcon, info.strImageUrl, String.Empty, info.strTitle);
                        if (newNPC.GetComponent<NpcShowState>() && newNPC.GetComponent<NpcShowState>().showState == NpcShow.NpcShow_Dummy)
                        {
                            // The host bar uses the same heights as the Other bars for the same
                            // show state.
                            hostStatusBar.transform.localPosition = new Vector3(0, 123.333336f, 0);
                        }
                        else
                        {
                            hostStatusBar.transform.localPosition = new Vector3(0, 1.85f, 0);
                        }
                    }
                    break;
                case NpcType.NpcType_Other:
                    //加载npc状态栏
                    if (newNPC.GetComponent<NpcShowState>() && newNPC.GetComponent<NpcShowState>().showState == NpcShow.NpcShow_Model)
                    {
                        GameObject statusbar = null;
                        if (statusBar != null)
                        {
                            statusbar = (GameObject)UnityEngine.Object.Instantiate(statusBar);
                        }
                        if (statusbar != null)
                        {
                            statusbar.transform.SetParent(newNPC.transform);
                            // Inside a house the bar receives strPlayerState and shows the online
                            // state; elsewhere the state text is empty.
                            if (isPlayerHouse)
                            {
                                statusbar.GetComponent<NPCProcessor>().GetCharacterInfo(info.nCharacterID,
                                          info.strCharacterName, info.nSexTypeID, info.strIcon, info.strImageUrl, info.strPlayerState, info.strTitle);
                                statusbar.GetComponent<NPCProcessor>().ShowOnlineState(info.strPlayerState, info.strCharacterName);
                            }
                            else
                            {
                                statusbar.GetComponent<NPCProcessor>().GetCharacterInfo(info.nCharacterID,
                                          info.strCharacterName, info.nSexTypeID, info.strIcon, info.strImageUrl, string.Empty, info.strTitle);
                            }
                            if (newNPC.GetComponent<NpcShowState>() && newNPC.GetComponent<NpcShowState>().showState == NpcShow.NpcShow_Dummy)
                            {
                                // 123.333336 is 1.85 / 0.015, so on a dummy scaled to 0.015 the
                                // bar ends up at the same world height as 1.85 on a model.
                                statusbar.transform.localPosition = new Vector3(0, 123.333336f, 0);
                            }
                            else
                            {
                                statusbar.transform.localPosition = new Vector3(0, 1.85f, 0);
                            }
                        }
                    }

                    //加载npc家族绣章
                    GameObject tearOfFamousBrand = null;
                    // The badge is made inactive further down, once the NPC script has taken its
                    // TearOfFamousBrand component.
                    if (realTime.SP.prefabTearOfFamousBrand != null)
                    {
                        tearOfFamousBrand = (GameObject)Object.Instantiate(realTime.SP.prefabTearOfFamousBrand);
                    }
                    if (tearOfFamousBrand != null)
                    {
                        tearOfFamousBrand.transform.SetParent(newNPC.transform);
                        tearOfFamousBrand.transform.localPosition = new Vector3(0f, 2f, 0f);
                    }

                    //加载npc阴影
                    GameObject npcShadow = null;
                    if (realTime.SP.prefabCharacterShadow != null)
                    {
                        npcShadow = (GameObject)Object.Instantiate(realTime.SP.prefabCharacterShadow);
                    }
                    if (npcShadow != null)
                    {
                        npcShadow.transform.SetParent(newNPC.transform);
                        npcShadow.transform.localPosition = new Vector3(0f, 1f, 0f);
                    }
                    break;
                case NpcType.NpcType_Servant:
                    if (maidUI != null)
                    {
                        GameObject statusbar = (GameObject)UnityEngine.Object.Instantiate(maidUI);
                        if (statusbar != null)
                        {
                            statusbar.transform.SetParent(newNPC.transform);
                            if (newNPC.GetComponent<NpcShowState>() && newNPC.GetComponent<NpcShowState>().showState == NpcShow.NpcShow_Dummy)
                            {
                                // 130.666672 is 1.96 / 0.015, the dummy-scale counterpart of the
                                // 1.96 used on a model.
                                statusbar.transform.localPosition = new Vector3(0, 130.666672f, 0);
                            }
                            else
                            {
                                statusbar.transform.localPosition = new Vector3(0, 1.96f, 0);
                            }

                        }
                    }
                    // Trigger sphere around the maid, 1.8 world units in radius with its centre
                    // 0.96 up; on a dummy at 0.015 the local values are divided by that scale.
                    SphereCollider collider = newNPC.AddComponent<SphereCollider>();
                    if (collider != null)
                    {
                        bool bDummy = newNPC.GetComponent<NpcShowState>() && newNPC.GetComponent<NpcShowState>().showState == NpcShow.NpcShow_Dummy;
                        collider.radius = bDummy ? 1.8f / 0.015f : 1.8f;
                        collider.center = new Vector3(0, bDummy ? 0.96f / 0.015f : 0.96f, 0);
                        collider.isTrigger = true;
                    }
                    newNPC.AddComponent<AutoTowardToPlayer>();
                    break;
            }

            //动画控制器
            Animator ani = newNPC.GetComponent<Animator>();
            // A generated model may already carry an Animator; one is added only when it is
            // missing.
            if (ani == null)
            { 
                ani = newNPC.AddComponent<Animator>();
            }
            if (ani == null)
            {
                return;
            }
            // With unscaled time, animation keeps running whatever Time.timeScale is set to,
            // including 0.
            ani.updateMode = AnimatorUpdateMode.UnscaledTime;
            switch (type)
            {
                case NpcType.NpcType_Self:
                    // The controller is chosen from the third digit of the hair ID written in
                    // decimal: 120345 gives "0" and the female controller, while 121345 gives "1"
                    // and the male one. An ID that is not six digits long leaves the controller
                    // unset.
                    string hostHair = Convert.ToString(info.nHairModelID);
                    if (hostHair.Length == 6)
                    {
                        if (Convert.ToInt32(hostHair.Substring(2, 1)) == 0)
                        {
                            ani.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Female;
                        }
                        else
                        {
                            ani.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Male;
                        }
                    }
                    break;
                case NpcType.NpcType_Other:
                    string npcHair = Convert.ToString(info.nHairModelID);
                    if (npcHair.Length == 6)
                    {
                        if (Convert.ToInt32(npcHair.Substring(2, 1)) == 0)
                        {
                            ani.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Female;
                        }
                        else
                        {
                            ani.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Male;
                        }
                    }

                    // Other players get movement sync and the NPC script. The family badge found
                    // among the children is handed to NPC and starts hidden.
                    newNPC.AddComponent<PlayerSynchronizeUpdate>();
                    newNPC.AddComponent<NPC>();
                    TearOfFamousBrand tearOfFamousBrandScript = newNPC.GetComponentInChildren<TearOfFamousBrand>();
                    if (tearOfFamousBrandScript != null)
                    {
                        NPC npcScript = newNPC.GetComponent<NPC>();
                        if (npcScript != null)
                        {
                            npcScript.SetTOFBScript(tearOfFamousBrandScript);
                            tearOfFamousBrandScript.gameObject.SetActive(false);
                        }
                    }
                    break;
                case NpcType.NpcType_Servant:
                    ani.runtimeAnimatorController = Game.Instance().AnimatorController.Nomal_Female_Maid;
                    newNPC.AddComponent<MaidServantIdle>();
                    break;
            }

            // Registration comes after every component is in place, so a lookup by name through
            // CharacterManager finds a fully set-up object.
            Game.Instance().CharacterManager.AddCharacter(info.strCharacterName, newNPC);
        }

        /// <summary>
        /// Coroutine body of every queued task. bFirstLoad or NpcShow_Dummy give an immediate
        /// dummy; otherwise it builds the dress config, yields one frame at a time until the
        /// generator reports ConfigReady, then makes the model and applies the shader. A null info,
        /// a null generator or a failed creation ends the task with nothing added.
        /// </summary>
        IEnumerator AddNPCFucn(CharacterInfo info, bool bFirstLoad = false)
        {
            if (info != null)
            {
                GameObject newNPC = null;
                if (info.nShowState == NpcShow.NpcShow_Dummy || bFirstLoad)
                {
                    newNPC = ShowDummy(ref info);
                }
                else
                {
                    string strDressConfigString = Game.Instance().CharacterManager.GetDressConfigString(info);
                    CharacterGenerator generator = CharacterGenerator.CreateWithConfig(strDressConfigString);

                    if (generator != null)
                    {
                        while (!generator.ConfigReady) { yield return null; }
                        newNPC = ShowModel(ref generator, ref info);

                        CharacterManager.ChangeCharacterShader(newNPC, info, false);
                    }
                }

                if (newNPC != null)
                {
                    NpcType type = GetNpcType(ref info);
                    if (type == NpcType.NpcType_Other)
                    {
                        newNPC.tag = "OtherPlayer";
                    }
                    newNPC.layer = (int)layerManager.NPC;
                    newNPC.name = info.strCharacterName;
                    newNPC.transform.position = GetNpcPos(ref info);
                    // The stored rotation is a facing direction, not Euler angles; LookRotation
                    // turns it back into an orientation.
                    Vector3 vecFaceDir = new Vector3(info.fRotateX, info.fRotateY, info.fRotateZ);
                    newNPC.transform.rotation = Quaternion.LookRotation(vecFaceDir);

                    AttachComponents(ref newNPC, ref info);
                }
            }
        }

        /// <summary>
        /// 添加npc，入口函数
        /// </summary>
        /// <param name="info"></param>
        private void AddNPC(CharacterInfo info)
        {
            // The chief player's own info is skipped by exact name match. Anyone else is first
            // shown as a dummy (bFirstLoad is true), queued on loadNpcTask and announced to
            // CharacterManager before the load runs. A refresh event queues a separate load that
            // follows nShowState.
            if (info.strCharacterName.CompareTo(Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName) == 0)
            {
                return;
            }

            Task loadnpcTask = new Task(AddNPCFucn(info, true), false);
            loadnpcTask.name = info.strCharacterName;
            lock (loadNpcTask)
            {
                loadNpcTask.Add(loadnpcTask);
            }

            Game.Instance().CharacterManager.AddCharacter_Before_Load(info.strCharacterName);
        }

        //主备客户端分离 begin

        /// <summary>
        /// 需要刷新NPC形象列表
        /// </summary>
        public void HandleEvnOnRefreshNpcShow(CharacterInfo info, bool bShowModel)
        {
            // A refresh does not force a dummy; nShowState decides. bShowModel chooses the more
            // slowly drained model list over the NPC list.
            Task loadnpcTask = new Task(AddNPCFucn(info), false);
            loadnpcTask.name = info.strCharacterName;
            if (bShowModel)
            {
                lock (loadModelTask)
                {
                    loadModelTask.Add(loadnpcTask);
                }
            }
            else
            {
                lock (loadNpcTask)
                {
                    loadNpcTask.Add(loadnpcTask);
                }
            }
        }

    public void LoadNpc()
    {
        lock (loadModelTask)
        {
            // At most one task from each list starts per call, oldest first, and only when enough
            // real time has passed since the last start recorded in TaskManager's static fields:
            // 0.1 s for models and 0.01 s for the rest. After a model start at 5.00 s, for
            // example, the next one waits until after 5.10 s.
            if (loadModelTask.Count > 0 && Time.realtimeSinceStartup > TaskManager.fLoadModelInterval + 0.1f)
            {
                TaskManager.fLoadModelInterval = Time.realtimeSinceStartup;
                    Task loadModel = this.loadModelTask[0];
                    this.loadModelTask.RemoveAt(0);
                    loadModel.Start();
                }
        }

        lock (loadNpcTask)
        {
            if (loadNpcTask.Count > 0 && Time.realtimeSinceStartup > TaskManager.fLoadNpcInterval + 0.01f)
            {
                    TaskManager.fLoadNpcInterval = Time.realtimeSinceStartup;
                    Task loadnpc = this.loadNpcTask[0];
                    this.loadNpcTask.RemoveAt(0);
                    loadnpc.Start();
                }
            }
        }

        public void HandleOnDeleteNPC(string strCharacter)
        {
            // Drops the first pending task with this name from each list, so a load that has not
            // started never runs. A task already started has left its list and is not stopped
            // here. CharacterManager deletes the character in either case.
            lock (loadModelTask)
            {
                if (loadModelTask.Count > 0)
                {
                    for (int i = 0; i < loadModelTask.Count; i++)
                    {
                        Task task = loadModelTask[i];
                        if (task.name == strCharacter)
                        {
                            loadModelTask.Remove(task);
                            break;
                        }
                    }
                }
            }

            lock (loadNpcTask)
            {
                if (loadNpcTask.Count > 0)
                {
                    for (int i = 0; i < loadNpcTask.Count; i++)
                    {
                        Task task = loadNpcTask[i];
                        if (task.name == strCharacter)
                        {
                            loadNpcTask.Remove(task);
                            break;
                        }
                    }
                }
            }

            Game.Instance().CharacterManager.DeleteCharacter(strCharacter);
        }

        //主备客户端分离 end

        public enum NpcType
        {
            NpcType_Self,
            NpcType_Other,
            NpcType_Servant,
        }
    }
}
