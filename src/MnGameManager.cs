/*
 * Drives one game scene from loading to the end screen. Start begins a chain of coroutines, one
 * stage per frame: it loads data, sound and task-event tables, prefabs and UI, sets up the player
 * character and the cameras, and finally switches to Ready. Every frame, Update dispatches on
 * State, and IsState fires a state's Into event once when the state changes and its Is event on
 * every frame. During Play, TaskManage counts down timed tasks and ends the game when time runs
 * out, while AddTaskCount advances the current task and moves on to the next one. The pause menu
 * and end screen handlers toggle UI and change state through SetGameState, using the singletons
 * MnGameData.DataNode and MnSceneProperty.SceneNode.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.Events;

using GarviTor.Manager;

public class MnGameManager : MonoBehaviour
{
    /// <summary>
    /// Over and Clearance both end a round; GetEndState shows end-screen variant 1 for Over and 0
    /// for Clearance.
    /// </summary>
    public enum MnGameState
    {
        None = 0,
        Ready = 1,
        Play = 2,
        Pause = 3,
        Clearance = 4,
        Over = 5,

    }

    public static MnGameManager GameNode;
    public MnGameState State;
    /// <summary>
    /// This holds the last state whose Into event fired. Start sets it equal to State (None), so
    /// IntoNone does not fire on the first frame.
    /// </summary>
    private MnGameState OldState;

    /// <summary>
    /// Each Into event fires once on the first Update after State changes to that state; each Is
    /// event fires on every Update while the game is in it.
    /// </summary>
    public UnityEvent IntoNone;
    public UnityEvent IsNone;

    public UnityEvent IntoReady;
    public UnityEvent IsReady;

    public UnityEvent IntoPlay;
    public UnityEvent IsPlay;

    public UnityEvent IntoPause;
    public UnityEvent IsPause;

    public UnityEvent IntoClearance;
    public UnityEvent IsClearance;

    public UnityEvent IntoOver;
    public UnityEvent IsOver;

    /// <summary>
    /// GameTime adds up unscaled seconds, but only in Play; SetTaskStart resets it to zero.
    /// </summary>
    [HideInInspector]
    public float GameTime;
    //加载进度
    [HideInInspector]
    public float loadingPercent;
    /// <summary>
    /// 镜头组件
    /// </summary>
    public Velnelor_Distortion CameraLDistortion;
    /// <summary>
    /// Left and right eye distortion components; SetTaskStart turns both off and sets their field
    /// of view for one camera type.
    /// </summary>
    public Velnelor_Distortion CameraRDistortion;
    /// <summary>
    /// This is the running task, a CopyNode copy of the catalog entry, so its counters can change
    /// without touching the catalog; null means there is no task.
    /// </summary>
    public MnTaskNode IsTaskNode;//IsTaskNode
                                 //任务运行
    [Serializable]
    public class TaskEvent
    {
        /// <summary>
        /// TaskID is matched against a task's TypeID: GetNewTask invokes EnterTask and AddTaskCount
        /// invokes EndTask on completion.
        /// </summary>
        public string TaskID;
        public UnityEvent EnterTask;
        public UnityEvent EndTask;

    }
    /// <summary>
    /// This list is filled in the inspector and copied into TaskEventDictionary during loading; a
    /// repeated TaskID makes Dictionary.Add throw.
    /// </summary>
    public List<TaskEvent> TaskEventList;
    //任务事件
    public Dictionary<string, TaskEvent> TaskEventDictionary;

    void Awake()
    {
        // This is assigned in Awake so that other objects can reach the manager through GameNode
        // from their own Start.
        GameNode = this;

    }
    void Start()
    {
        State = MnGameState.None;
        OldState = MnGameState.None;
        StartCoroutine(StartLoadData());
    }//加载游戏场景物体属性
    /// <summary>
    /// Each stage reads what the one before it built: MnGameData's user state and the UI dictionary
    /// must exist before StartSetCharacterState reads them.
    /// </summary>
    IEnumerator StartLoadData()
    {
        #region 1.33.获得数据
        MnGameData.DataNode.LoadData();
        #endregion
        #region 34.加载游戏音效数据
        MnSoundManage.SoundManageNode.MonsterSoundDictionary = new Dictionary<string, MnSoundManage.MonsterSound>();
        foreach (MnSoundManage.MonsterSound mSound in MnSoundManage.SoundManageNode.MonsterSoundList)
        {
            // Unlike the clip lists below, these entries are not null-checked, and a repeated ID
            // throws.
            MnSoundManage.SoundManageNode.MonsterSoundDictionary.Add(mSound.ID, mSound);
        }
        MnSoundManage.SoundManageNode.BGSoundDictionary = new Dictionary<string, AudioClip>();
        foreach (AudioClip mSound in MnSoundManage.SoundManageNode.BGSoundList)
        {
            // Empty slots in the inspector list are skipped; clips are keyed by asset name, so two
            // clips with the same name make Add throw.
            if (mSound != null)
            {
                MnSoundManage.SoundManageNode.BGSoundDictionary.Add(mSound.name, mSound);
            }
        }
        MnSoundManage.SoundManageNode.FGSoundDictionary = new Dictionary<string, AudioClip>();
        foreach (AudioClip mSound in MnSoundManage.SoundManageNode.FGSoundList)
        {
            if (mSound != null)
            {
                MnSoundManage.SoundManageNode.FGSoundDictionary.Add(mSound.name, mSound);
            }
        }
        #endregion
        #region 36.注意顺序--设置任务事件字典
        TaskEventDictionary = new Dictionary<string, TaskEvent>();
        foreach (TaskEvent fT in TaskEventList)
        {
            TaskEventDictionary.Add(fT.TaskID, fT);
        }
        #endregion
        #region 35.加载游戏特效数据
        MnPrefabManage.PrefabNode.LoadNodeDictionary();
        #endregion
        #region 26.注意顺序--加载UI字典
        MnUIManager.UiNode.LoadUIDictionary();
        #endregion
        loadingPercent = 5.0f;
        // Yielding hands control back for a frame before the next stage starts, which spreads the
        // loading work over several frames.
        yield return 0;
        // Each stage runs as its own coroutine started at the end of the previous one, so the
        // stages always run in order.
        StartCoroutine(StartSetCharacterState());
    }
    IEnumerator StartSetCharacterState()
    {
        #region 30.设置角色状态
        // The fight UI reference has to be set before SetUIHp and SetUIAmmo below update it.
        MnSceneProperty.SceneNode.UIFightNode = MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Fight].GetComponent<MnUIFightProperty>();
        MnSceneProperty.SceneNode.CharacterNode.NodeData = MnGameData.DataNode.UserState;
        // The character starts at full health, taken from the HpMax of the loaded user record.
        MnSceneProperty.SceneNode.CharacterNode.Hp = MnSceneProperty.SceneNode.CharacterNode.NodeData.HpMax;
        MnSceneProperty.SceneNode.CharacterNode.IsMoveSpeed = MnSceneProperty.SceneNode.CharacterNode.NodeData.MoveSpeed;
        // The weapon is equipped from the user record's WeaponID before the HP and ammo displays
        // are refreshed.
        MnSceneProperty.SceneNode.CharacterNode.EquipWeapon(MnSceneProperty.SceneNode.CharacterNode.NodeData.WeaponID);
        MnSceneProperty.SceneNode.CharacterNode.SetUIHp();
        MnSceneProperty.SceneNode.CharacterNode.WeaponNode.SetUIAmmo();
        #endregion
        loadingPercent = 5.0f;
        MnInputManager.MnInputNode.AddOutTexts("用户属性设置完成");
        yield return 0;
        StartCoroutine(SetTaskStart());
    }
    IEnumerator SetTaskStart()
    {
        #region 3555.初始化镜头--3D--2D
        // Distortion is turned off only for VelneLor2, with both eyes set to a 60 degree field of
        // view. Other modes keep the scene settings.
        if (GarviTor.Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor2)
        {
            CameraLDistortion.enabled = false;
            CameraRDistortion.enabled = false;
            CameraLDistortion.camera.fieldOfView = 60;
            CameraRDistortion.camera.fieldOfView = 60;
        }
        #endregion
        loadingPercent = 5.0f;
        MnInputManager.MnInputNode.AddOutTexts("游戏初始进度获取完成");
        //放在末尾
        MnInputManager.MnInputNode.SetStartAnagle();
        yield return 0;
        // Setting Ready here makes the next Update fire IntoReady; the start and hint panels are
        // shown at the same time.
        State = MnGameState.Ready;
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Start].gameObject.SetActive(true);
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_HintText].gameObject.SetActive(true);
        //重合设置
        GameTime = 0;
    }



    /// <summary>
    /// Example: State goes from Ready to Play. On the next Update, OldState differs, so it becomes
    /// Play, a line is logged, and IntoPlay and then IsPlay fire. Later frames fire only IsPlay. A
    /// state that is changed and changed back before an Update never fires its Into event.
    /// </summary>
    void IsState(UnityEvent fIntoEvent, UnityEvent fIsEvent)
    {
        if (OldState != State)
        {
            OldState = State;
            MnInputManager.MnInputNode.AddOutTexts("游戏状态切换至=" + State.ToString());
            // Either event may be left null; the null checks skip it instead of throwing.
            if (fIntoEvent != null)
            {
                fIntoEvent.Invoke();
            }
        }
        if (fIsEvent != null)
        {
            fIsEvent.Invoke();
        }
    }
    void IsStateNone()
    {
        IsState(IntoNone, IsNone);
    }
    void IsStateReady()
    {
        IsState(IntoReady, IsReady);
    }
    /// <summary>
    /// The task timer runs before the clock advances; both use unscaled time, so Time.timeScale
    /// does not slow them.
    /// </summary>
    void IsStatePlay()
    {
        IsState(IntoPlay, IsPlay);
        TaskManage();
        GameTime += Time.unscaledDeltaTime;
    }
    void IsStatePause()
    {
        IsState(IntoPause, IsPause);
    }
    void IsStateClearance()
    {
        IsState(IntoClearance, IsClearance);
    }
    void IsStateOver()
    {
        IsState(IntoOver, IsOver);
    }
    /// <summary>
    /// A value outside the enum matches no case and nothing happens.
    /// </summary>
    void UpdateGameState()
    {
        switch (State)
        {
            case MnGameState.None:
                IsStateNone();
                break;
            case MnGameState.Ready:
                IsStateReady();
                break;
            case MnGameState.Play:
                IsStatePlay();
                break;
            case MnGameState.Pause:
                IsStatePause();
                break;
            case MnGameState.Clearance:
                IsStateClearance();
                break;
            case MnGameState.Over:
                IsStateOver();
                break;

        }
    }

    /// <summary>
    /// 给当前任务ID
    /// </summary>
    /// <param name="TaskID"></param>
    public void GetNewTask(string TaskID)
    {
        if (MnGameData.DataNode.TaskDictionary.ContainsKey(TaskID))
        {
            // Storing the ID in the user state lets GetIsTask start the same task again later.
            MnGameData.DataNode.UserState.TaskID = TaskID;
            IsTaskNode = MnTaskNode.CopyNode(MnGameData.DataNode.TaskDictionary[TaskID]);
            MnSceneProperty.SceneNode.AddOutTexts("接到任务：" + IsTaskNode.TypeName);
            MnSceneProperty.SceneNode.UIFightNode.SetTaskText(IsTaskNode.TypeName);
            if (TaskEventDictionary.ContainsKey(TaskID))
            {
                TaskEventDictionary[TaskID].EnterTask.Invoke();
            }
        }
        else
        {
            IsTaskNode = null;
            MnSceneProperty.SceneNode.UIFightNode.SetTaskText(string.Empty);
        }
    }
    /// <summary>
    /// 重置当前任务ID
    /// </summary>
    public void ResetIsTask()
    {
        if (IsTaskNode != null)
        {
            MnSceneProperty.SceneNode.AddOutTexts("任务失败：" + IsTaskNode.TypeName);
            // Calling GetNewTask with the same ID takes a new copy from the catalog and fires
            // EnterTask again.
            GetNewTask(IsTaskNode.TypeID);
        }
    }
    /// <summary>
    /// 删除当前任务
    /// </summary>
    public void DeleteIsTask()
    {
        // This only drops the reference: no events fire, and the user state's TaskID is left
        // unchanged.
        IsTaskNode = null;
    }
    /// <summary>
    /// 向任务增加节点
    /// </summary>
    /// <param name="fTarget"></param>
    public void AddTaskCount(Transform fTarget)
    {
        if (IsTaskNode != null)
        {
            if (fTarget != null)
            {
                //收集道具
                if (fTarget.tag == "Prop" && IsTaskNode.TaskType == "Coll" && fTarget.GetComponent<MnPropProperty>().TypeID == IsTaskNode.Target)
                {
                    IsTaskNode.IsCount++;
                    MnSceneProperty.SceneNode.UIFightNode.SetTaskText("搜集：" + IsTaskNode.Target + "\n" + IsTaskNode.IsCount + "/" + IsTaskNode.Count);
                }
                //杀死怪物
                if (fTarget.tag == "Monster" && IsTaskNode.TaskType == "Kill")
                {
                    if (IsTaskNode.Target == string.Empty || fTarget.GetComponent<MnMonsterProperty>().NodeState.TypeID == IsTaskNode.Target)
                    {
                        IsTaskNode.IsCount++;
                        MnSceneProperty.SceneNode.UIFightNode.SetTaskText(IsTaskNode.TypeName + "\n" + IsTaskNode.IsCount + "/" + IsTaskNode.Count);
                    }
                }
                //位置触发
                if (fTarget.tag == "SiteTrigger" && IsTaskNode.TaskType == "MoveTo")
                {
                    if (fTarget.GetComponent<MnTriggerProperty>().TaskID == IsTaskNode.TypeID)
                    {
                        // Clearing the trigger's TaskID means the same trigger can count only
                        // once.
                        fTarget.GetComponent<MnTriggerProperty>().TaskID = string.Empty;
                        IsTaskNode.IsCount++;
                        MnSceneProperty.SceneNode.AddOutTexts("到达：" + IsTaskNode.Target + "-" + IsTaskNode.IsCount + "/" + IsTaskNode.Count);
                    }
                }
                // Example: with Count 3, the third matching kill makes IsCount 3, which is at
                // least 3, so EndTask fires and then the NextID task starts.
                if (IsTaskNode.IsCount >= IsTaskNode.Count)
                {
                    MnSceneProperty.SceneNode.AddOutTexts("完成任务：" + IsTaskNode.TypeName);
                    if (TaskEventDictionary.ContainsKey(IsTaskNode.TypeID))
                    {
                        TaskEventDictionary[IsTaskNode.TypeID].EndTask.Invoke();
                    }
                    // NextID is read from the finished task before GetNewTask replaces IsTaskNode.
                    GetNewTask(IsTaskNode.NextID);
                }
            }
        }
    }

    /// <summary>
    /// 增加分数
    /// </summary>
    /// <param name="fScore"></param>
    public void AddScore(int fScore)
    {
        // The score is built on the user state's Score, which ResetGame sets back to zero.
        SetScore(MnGameData.DataNode.UserState.Score + fScore);
    }
    /// <summary>
    /// 设置分数
    /// </summary>
    /// <param name="fScore"></param>
    public void SetScore(int fScore)
    {
        MnGameData.DataNode.UserState.Score = fScore;
        MnSceneProperty.SceneNode.UIFightNode.UIScore.text = string.Empty + MnGameData.DataNode.UserState.Score;
    }

    /// <summary>
    /// This runs only from IsStatePlay. Example: LimitTime 90 with IsTime 15.2 leaves 74.8, which
    /// CeilToInt rounds to 75, giving 1 minute and 15 seconds, shown as "01:15" in white. With 19
    /// seconds or fewer left, the time turns red.
    /// </summary>
    void TaskManage()
    {
        if (IsTaskNode != null)
        {
            if (IsTaskNode.LimitTime > 0)
            {
                IsTaskNode.IsTime += Time.unscaledDeltaTime;
                int Tintotal = Mathf.CeilToInt(IsTaskNode.LimitTime - IsTaskNode.IsTime);
                if (Tintotal < 20)
                {
                    MnSceneProperty.SceneNode.UIFightNode.UITick.color = Color.red;
                }
                else
                {
                    MnSceneProperty.SceneNode.UIFightNode.UITick.color = Color.white;
                }

                int Tinm = Tintotal / 60;
                int Tins = Tintotal - Tinm * 60;
                string Tstrm = Tinm.ToString();
                string Tstrs = Tins.ToString();
                if (Tinm < 10) Tstrm = "0" + Tstrm;
                if (Tins < 10) Tstrs = "0" + Tstrs;
                MnSceneProperty.SceneNode.UIFightNode.UITick.gameObject.SetActive(true);
                MnSceneProperty.SceneNode.UIFightNode.UITick.text = Tstrm + ":" + Tstrs;
                if (IsTaskNode.IsTime >= IsTaskNode.LimitTime)
                {
                    // Running out of time only sets Over; IntoOver fires on the next Update.
                    State = MnGameState.Over;
                }
            }
            else
            {
                // A LimitTime of 0 or less means the task is untimed, so the countdown is hidden.
                MnSceneProperty.SceneNode.UIFightNode.UITick.gameObject.SetActive(false);
            }
        }
    }

    public void SendServeData()
    {
        MnNetManage.NetNode.ClientClearanceGame();
    }

    /// <summary>
    /// fHistory is the best score, shown next to the current score. The end panel variant depends
    /// on whether the state is Over or Clearance, and the pause menu selection goes back to 0.
    /// </summary>
    public void GetEndState(int fHistory)
    {
        int tiSore = fHistory;
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_End].gameObject.SetActive(true);
        if (State == MnGameState.Over)
        {
            MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_End].SetDynamicUIStateN(1);
        }
        if (State == MnGameState.Clearance)
        {
            MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_End].SetDynamicUIStateN(0);
        }
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_End].DynamicText.text = string.Empty + MnGameData.DataNode.UserState.Score;
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_End].DynamicText2.text = "历史最高纪录:" + tiSore;
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].SetSeleBnN(0);
        MnInputManager.MnInputNode.AddOutTexts("弹出结果");
    }

    //退出游戏
    public void OutGame()
    {
        MnInputManager.MnInputNode.AddOutTexts("退出当前游戏");
        // Leaves this scene for the SquareCarnivalHall scene through the GarviTor scene manager.
        GarviTor.Game.Instance().GameSceneManager.EnterScene(GarviTor.Manager.GameSceneType.SquareCarnivalHall, false);
    }
    //暂停游戏
    public void PauseGame()
    {
        //UI置0
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].SetSeleBnN(0);
        // This toggles: if the pause panel is visible, it closes and play resumes; otherwise it
        // opens, and the state becomes Pause only when the game is in Play.
        if (MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].gameObject.activeSelf)
        {
            MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].gameObject.SetActive(false);
            // DownBack runs only when a control node is set and the character is still alive.
            if (MnSceneProperty.SceneNode.CharacterNode.IsControlNode != null && MnSceneProperty.SceneNode.CharacterNode.Hp > 0)
            {
                MnSceneProperty.SceneNode.CharacterNode.IsControlNode.DownBack();
            }
            PlayGame();
        }
        else
        {
            MnInputManager.MnInputNode.AddOutTexts("暂停游戏");
            MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].gameObject.SetActive(true);
            MnSceneProperty.SceneNode.CharacterNode.GetComponent<MnControlProperty>().SetCharacterControlNode();
            if (State == MnGameState.Play)
            {
                SetGameState("Pause");
            }
        }
    }
    //继续游戏
    void PlayGame()
    {
        MnSceneProperty.SceneNode.CharacterNode.IsControlNode = null;
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].gameObject.SetActive(false);
        // With a dead character, the panel closes but the state does not change back to Play.
        if (MnSceneProperty.SceneNode.CharacterNode.Hp > 0)
        {
            SetGameState("Play");
            print("播放游戏");
        }
    }
    #region 操作菜单选择
    //按钮确定
    public void OnSeleBn()
    {
        if (MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].gameObject.activeSelf)
        {
            // Choice 0 resumes play and choice 1 quits the game; any other value does nothing.
            int TintSele = MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].SelectButtonN;
            print(TintSele);
            if (TintSele == 0)
            {
                PlayGame();
                return;
            }
            if (TintSele == 1)
            {
                OutGame();
            }
            return;
        }
        // Once a round has ended, confirming with the menu hidden opens the pause menu with the
        // first choice selected.
        if (State == MnGameState.Over || State == MnGameState.Clearance)
        {
            MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].SetSeleBnN(0);
            MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].gameObject.SetActive(true);
        }
    }
    //按左键
    public void SeleL()
    {
        // Left selects choice 0 and right selects choice 1, but only while the pause panel is
        // visible.
        if (MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].gameObject.activeSelf)
        {
            MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].SetSeleBnN(0);
        }
    }
    //按右键
    public void SeleR()
    {
        if (MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].gameObject.activeSelf)
        {
            MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Pause].SetSeleBnN(1);
        }
    }
    #endregion
    #region 控制操作主状态
    /// <summary>
    /// This maps a state name to the enum and ignores unknown strings; "Play" also shows the fight
    /// UI.
    /// </summary>
    public void SetGameState(string sGameState)
    {
        switch (sGameState)
        {
            case ("None"):
                State = MnGameState.None;
                break;
            case ("Ready"):
                State = MnGameState.Ready;
                break;
            case ("Play"):
                State = MnGameState.Play;
                MnSceneProperty.SceneNode.UIFightNode.gameObject.SetActive(true);
                break;
            case ("Pause"):
                State = MnGameState.Pause;
                break;
            case ("Clearance"):
                State = MnGameState.Clearance;
                break;
            case ("Over"):
                State = MnGameState.Over;
                break;

        }
    }
    #endregion
    #region game
    /// <summary>
    /// This resets the scene, hides the start and end panels, clears the task, zeroes the score and
    /// enters Play; no task runs until GetIsTask is called.
    /// </summary>
    public void ResetGame()
    {
        MnSceneProperty.SceneNode.ResetScene();
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_Start].gameObject.SetActive(false);
        MnUIManager.UiNode.UIDictionary[MnUIManager.UiType.UI_End].gameObject.SetActive(false);
        DeleteIsTask();
        SetScore(0);
        SetGameState("Play");
    }

    /// <summary>
    /// This restarts the task stored in the user state, which GetNewTask keeps up to date as tasks
    /// advance.
    /// </summary>
    public void GetIsTask()
    {
        GetNewTask(MnGameData.DataNode.UserState.TaskID);
    }
    #endregion

    void Update()
    {
        UpdateGameState();
    }
}
