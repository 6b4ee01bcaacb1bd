/*
 * Runs one maze round. Start records the start time, builds a table that marks each of the four
 * key names 0, opens a guide UI and registers a back-key handler, which OnDestroy clears again.
 * Keys picked up by CazyMazeKey call GetKey. Once every entry is 1, OpenExitDoor opens both exits
 * and sets the state to Ok. While the state is Play or Ok, Update shows the elapsed time and ends
 * the round as Off when the limit is reached. In Ok, it calls Success when Character comes within
 * 0.5 units of either door.
 */
using System.Collections;
using UnityEngine;
using GarviTor;

public class CazyMazeController : MonoBehaviour
{
    //Key的进度
    public Hashtable keys;
    public string key1;
    public string key2;
    public string key3;
    public string key4;

    //出口控制
    public CazyMazeExit exit1;
    public CazyMazeExit exit2;

    //计时器
    public UILabel TimeText;
    //指针对象
    public Transform Character;
    //出口门对象
    public Transform ExitDoor1;
    public Transform ExitDoor2;

    [HideInInspector]
    //计时故表
    public float startTime;
    public float TimeTick;
    //游戏状态
    private string State = string.Empty;//Play On Off Ok

    /// <summary>
    /// Start
    /// </summary>
    void Start()
    {
        print("游戏开始");
        startTime = Time.realtimeSinceStartup;
        TimeTick = 0f;
        State = "Play";

        // key1 to key4 must be distinct and non-null, because Hashtable.Add throws on a duplicate
        // or null key.
        keys = new Hashtable();
        keys.Add(key1, 0);
        keys.Add(key2, 0);
        keys.Add(key3, 0);
        keys.Add(key4, 0);

        Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_MazeGuid_3, null, null);
        Game.Instance().UIManager.SetKeyBackFunc( this.DaultBackFunc); ;
    }

    private void OnDestroy()
    {
        Game.Instance().UIManager.SetKeyBackFunc(null);
    }

    /// <summary>
    /// 返回游戏结果
    /// </summary>
    public void Success()
    {
        print("过关成功");
        State = "On";
    }

    /// <summary>
    /// 得到一把钥匙
    /// </summary>
    /// <param name="key"></param>
    public void GetKey(string key)
    {
        // An unknown name changes nothing, but the completeness check below still runs.
        if (keys.ContainsKey(key))
        {
            Debug.Log(key);
            keys[key] = 1;
        }

        //判断钥匙是否收集完成
        foreach (DictionaryEntry temp in keys)
        {
            // The values are boxed ints, so the cast is exact, and a single 0 means a key is still
            // missing.
            if ((int)temp.Value == 0)
            {
                //每集完成直接退出
                return;
            }
        }

        //打开门
        Debug.Log("OpenDoor!!!");
        OpenExitDoor();
    }

    /// <summary>
    /// 打开出口
    /// </summary>
    public void OpenExitDoor()
    {
        State = "Ok";
        exit1.Open();
        exit2.Open();
    }

    /// <summary>
    /// Update
    /// </summary>
    void Update()
    {
        if (State == "Play" || State == "Ok")
        {
            // TimeShow / 60 gives whole minutes and the remainder gives seconds, each padded to
            // two digits: 125 seconds shows as 02:05.
            if (TimeTick < 28800)
            {
                TimeTick = Time.realtimeSinceStartup - startTime;
                int TimeShow = Mathf.FloorToInt(TimeTick);
                int TimeH = TimeShow / 60;
                string TimeTextH = TimeH.ToString();
                if (TimeH < 10)
                    TimeTextH = "0" + TimeTextH;
                int TimeM = TimeShow - TimeH * 60;
                string TimeTextM = TimeM.ToString();
                if (TimeM < 10)
                    TimeTextM = "0" + TimeTextM;
                string TimeText1 = string.Empty + TimeTextH + ":" + TimeTextM;
                TimeText.text = TimeText1;
            }
            else
            {
                State = "Off";
                print("过关失败");
            }

            // This runs after the timer check, so a frame that reaches 28800 seconds sets Off and
            // skips the door test.
            if (State == "Ok")
            {
                if (Vector3.Distance(Character.position, ExitDoor1.position) < 0.5f)
                {
                    Success();
                }
                if (Vector3.Distance(Character.position, ExitDoor2.position) < 0.5f)
                {
                    Success();
                }
            }
        }
    }

    private void DaultBackFunc()
    {
        Game.Instance().UIController.OpenUI(GarviTor.UI.UIType.UIT_CanivalGame_Pause, null, null);
    }
}
