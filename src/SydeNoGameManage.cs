/*
 * Runs the round as a state machine and keeps an on-screen message log. Start initialises the
 * scene, UI, input and prefab lookup in that order. Update then counts GameTick down and watches
 * State, which SydeNoNetManage sets from server messages. The first frame after a change runs that
 * state's IntoX handler, which resets GameTick and logs a line; later frames run IsX. AddOutTexts,
 * which other managers also call, feeds the log that OnGUI draws.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SydeNoGameManage : MonoBehaviour
{
    public static SydeNoGameManage GameNode;

    /// <summary>
    /// Seconds of unscaled time; each IntoX handler resets it and Update counts it down, stopping
    /// at zero.
    /// </summary>
    public float GameTick = 0.0f;
    public enum GameState { None = 0, Ready, Start, Change, EndTick, End }
    public GameState State = GameState.None;
    /// <summary>
    /// OldState trails State by one Update, and the gap between them triggers the entry handler.
    /// Both start at None, so IntoNone runs only when State comes back to None from another state.
    /// </summary>
    GameState OldState = GameState.None;

    string OutText = "欢迎";
    List<string> OutTexts = new List<string>();

    private void Awake()
    {
        GameNode = this;
    }

    // Use this for initialization
    void Start()
    {
        // InitialiseCharacterInfo subscribes to character generation. LoadNodeDictionary must run
        // before SetChangeModel spawns any prop.
        SydeNoSceneManage.SceneNode.InitialiseCharacterInfo();
        SydeNoUserController.UserNode.InitialiseUI();
        SydeNoUserController.UserNode.InitialiseUserControl();
        SydeNoPrefabManage.PrefabNode.LoadNodeDictionary();

        StartCoroutine(StartLoadData());
    }
    IEnumerator StartLoadData()
    {


        // Waits one frame, then ends.
        yield return 0;
    }

    void IntoNone()
    {
        AddOutTexts("正在等待其他玩家");
    }
    void IsNone()
    {

    }
    void IntoReady()
    {
        GameTick = 30.0f;
        AddOutTexts("怪物们开始躲藏");
    }
    void IsReady()
    {

    }
    void IntoStart()
    {
        GameTick = 60.0f;
        AddOutTexts("人们开始寻找");
    }
    void IsStart()
    {

    }
    void IntoChange()
    {
        GameTick = 120.0f;
        AddOutTexts("怪物们即将变身");
    }
    void IsChange()
    {

    }
    void IntoEndTick()
    {
        GameTick = 30.0f;
        AddOutTexts("最终时刻");
    }
    void IsEndTick()
    {

    }
    void IntoEnd()
    {
        GameTick = 5.0f;
        AddOutTexts("弹出结算界面");
    }
    void IsEnd()
    {

    }

    /// <summary>
    /// Keeps at most 16 lines, so a 17th add drops the oldest. OutText is rebuilt from scratch with
    /// a newline after every line, so it ends with a newline.
    /// </summary>
    public void AddOutTexts(string fText)
    {
        OutTexts.Add(fText);
        if (OutTexts.Count > 16)
        {
            OutTexts.RemoveAt(0);
        }
        OutText = "";
        for (int i = 0; i < OutTexts.Count; ++i)
        {
            OutText += OutTexts[i] + "\n";
        }
    }

    void OnGUI()
    {
        GUI.color = Color.white;
        // The label starts one tenth of the way down and is nine tenths tall. Integer division
        // applies: a height of 1080 gives y 108 and a height of 972.
        GUI.Label(new Rect(0, Screen.height / 10, Screen.width, Screen.height / 10 * 9), OutText);
    }

    // Update is called once per frame
    void Update()
    {
        // The countdown uses unscaled time, so it keeps running when Time.timeScale is changed,
        // and it stops at zero.
        if (GameTick > 0.0f) //Time
        {
            GameTick -= Time.unscaledDeltaTime;
        }
        else
        {
            GameTick = 0.0f;
        }

        // A State value cast from outside the enum still updates OldState but matches no case.
        if (OldState != State)
        {
            OldState = State;
            switch (State)
            {
                case GameState.None:
                    IntoNone();
                    break;
                case GameState.Ready:
                    IntoReady();
                    break;
                case GameState.Start:
                    IntoStart();
                    break;
                case GameState.Change:
                    IntoChange();
                    break;
                case GameState.EndTick:
                    IntoEndTick();
                    break;
                case GameState.End:
                    IntoEnd();
                    break;
            }
        }
        else
        {
            switch (State)
            {
                case GameState.None:
                    IsNone();
                    break;
                case GameState.Ready:
                    IsReady();
                    break;
                case GameState.Start:
                    IsStart();
                    break;
                case GameState.Change:
                    IsChange();
                    break;
                case GameState.EndTick:
                    IsEndTick();
                    break;
                case GameState.End:
                    IsEnd();
                    break;
            }
        }

        // Pressing C prints the local player's state for debugging.
        if (Input.GetKeyDown(KeyCode.C))
        {
            print("--------------------------");
            if (SydeNoUserController.UserNode.UserCharacterNode.State != null)
            {
                print("Name:" + SydeNoUserController.UserNode.UserCharacterNode.State.Name);
                print("Gender:" + SydeNoUserController.UserNode.UserCharacterNode.State.Gender);
                print("GroupN:" + SydeNoUserController.UserNode.UserCharacterNode.State.GroupN);
                print("Hp:" + SydeNoUserController.UserNode.UserCharacterNode.State.Hp);
                print("Type:" + SydeNoUserController.UserNode.UserCharacterNode.State.Type);
                print("IsLock:" + SydeNoUserController.UserNode.UserCharacterNode.State.IsLock);
            }
            else
            {
                print("None!!!!!!!!!!");
            }
        }
    }

}
