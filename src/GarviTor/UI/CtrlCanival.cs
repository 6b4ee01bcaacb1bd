/*
 * Runs the carnival game picker. OpenUI receives a UI_Canival_Parameter with a list of maze
 * entries. It titles the window from the first entry's maze type and fills one UIGotoCarnivalGame
 * button per entry. Clicking a button stores that game's time limit on GameSceneManager and sends
 * a MazeCostRequest carrying the button's typeID. The server's answer comes back through
 * EvnOnReceiveMazeCost to HandleOnReceiveMazeCost. A nonzero result enters the scene that
 * GetMazeSceneType picks from the second argument. A zero result shows an error box that
 * CloseWindows hides one second later.
 */
using GarviTor.Manager;
using GarviTor.Net;
using GarviTor.UI;
using UnityEngine;
using System.Collections;
using System;

namespace GarviTor.UI
{
    /*
     * Class: UI_Canival_Parameter
     * 
     * UI_Canival_Parameter
     */
    public class UI_Canival_Parameter : UIParameterBase
    {
        /// <summary>
        /// OpenUI reads index 0 for the title, so the list must hold at least one entry.
        /// </summary>
        public System.Collections.Generic.List<GarviTor.Common.SMazeInfo> arrayInfo;

        public UI_Canival_Parameter(System.Collections.Generic.List<GarviTor.Common.SMazeInfo> listArrayInfo)
        {
            arrayInfo = listArrayInfo;
        }
    }

    /*
     * Controller: CtrlCanival
     * 
     * CtrlCanival
     */
    public class CtrlCanival : UIBase
    {
        //界面：按钮
        public UIGotoCarnivalGame[] buttons;
        //界面：名字
        public UILabel label_Name;
        //界面：游戏说明
        public UILabel[] labels;
        //界面：游戏价格
        public UILabel[] labels_Cost;
        public GameObject messagebox;
        public UILabel label_Error;
        public UILabel DefaultLabel;

        //初始化
        void Start()
        {
            // Removing before adding means the handler can never end up subscribed twice on the
            // singleton's event.
            Game.Instance().MessageProcessor.EvnOnReceiveMazeCost -= HandleOnReceiveMazeCost;
            Game.Instance().MessageProcessor.EvnOnReceiveMazeCost += HandleOnReceiveMazeCost;
        }

        void OnDestroy()
        {
            // Unsubscribes so the long-lived MessageProcessor no longer calls into this destroyed
            // component.
            Game.Instance().MessageProcessor.EvnOnReceiveMazeCost -= HandleOnReceiveMazeCost;
        }

        void OnDisable()
        {
            // Hides the error box and cancels a pending CloseWindows, so the box is not left
            // showing when the window is opened again.
            messagebox.SetActive(false);
            StopAllCoroutines();
        }

        void HandleOnReceiveMazeCost(int nResult, int nErrorCode, int nGold)
        {
            // A nonzero result is the success path; the scene type is looked up from the value
            // passed as nErrorCode.
            if (nResult != 0)
            {
                Game.Instance().GameSceneManager.EnterScene(GarviTor.Manager.GameSceneManager.GetMazeSceneType(nErrorCode), false);
            }
            else
            {
                // Stops the previous close timer so a second error gets its own full second
                // instead of being hidden early by the first.
                StopAllCoroutines();
                messagebox.SetActive(true);

                // Code 1 shows the not-enough-money text; every other code shows the generic
                // unknown-error text.
                switch (nErrorCode)
                {
                    case 1:
                        label_Error.text = "金钱不足！";
                        break;
                    default:
                        label_Error.text = "未知错误！";
                        break;
                }

                // The box closes itself after one second through CloseWindows.
                StartCoroutine(CloseWindows());
            }
        }

        System.Collections.IEnumerator CloseWindows()
        {
            yield return new WaitForSeconds(1f);

            messagebox.SetActive(false);
        }

        //打开窗口
        public override void OpenUI(UIParameterBase parameter)
        {
            // The parameter must be a UI_Canival_Parameter with a non-empty list; otherwise cp or
            // arrayInfo[0] fails on the next line.
            UI_Canival_Parameter cp = parameter as UI_Canival_Parameter;

            // 设置名称
            if (cp.arrayInfo[0].nMazeTypeID == 100)
            {
                label_Name.text = "夺命迷宫";
                DefaultLabel.text = "简单";
            }
            else if (cp.arrayInfo[0].nMazeTypeID == 200)
            {
                label_Name.text = "夺宝迷宫";
                DefaultLabel.text = "简单";
            }
            else if (cp.arrayInfo[0].nMazeTypeID == 300)
            {
                label_Name.text = "大摆锤";
                DefaultLabel.text = "体验";
            }
            else if (cp.arrayInfo[0].nMazeTypeID == 400)
            {
                label_Name.text = "跑酷";
                DefaultLabel.text = "跑酷";
            }
            else if (cp.arrayInfo[0].nMazeTypeID == 500)
            {
                label_Name.text = "蜂巢迷宫";
                DefaultLabel.text = "挑战";
            }
            else if (cp.arrayInfo[0].nMazeTypeID == 600)
            {
                label_Name.text = "生化危机";
                DefaultLabel.text = "挑战";
            }

            // i is declared outside the loop so the hiding loop below continues from the first
            // unused button.
            int i = 0;
            // 读取服务端传递回来的数据
            // 多余的 GameObject 不显示
            for (i = 0; i < Mathf.Min(cp.arrayInfo.Count, buttons.Length); ++i)
            {
                // The maze ID becomes the int that OnClick sends in the cost request.
                buttons[i].typeID = (int)cp.arrayInfo[i].nMazeID;
                buttons[i].mazeTimeLimit = cp.arrayInfo[i].nTime;
                labels[i].text = cp.arrayInfo[i].strDesc;
                // Concatenating with an empty string turns the numeric cost into label text.
                labels_Cost[i].text = string.Empty + cp.arrayInfo[i].nCost;

                buttons[i].gameObject.SetActive(true);
            }

            for (; i < buttons.Length; ++i)
                buttons[i].gameObject.SetActive(false);

            // 显示 UI
            uiRoot.SetActive(true);
        }

        //重置窗口
        public override void ResetUI()
        {
            // Only hides the root; the component and its event subscription stay alive.
            uiRoot.SetActive(false);
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();

            // After the base back handling, asks the UI manager to close this window by its own
            // UIType.
            GarviTor.Game.Instance().UIManager.Controller.CloseUI(this.UIType);
        }
    }


    /*
     * MonoBehaviour: UIGotoCarnivalGame
     * 
     * UIGotoCarnivalGame
     */
    public class UIGotoCarnivalGame : MonoBehaviour
    {
        //菜单类型
        public int typeID;
        // 时间限制
        public float mazeTimeLimit;

        //按钮被点击函数
        void OnClick()
        {
            // The time limit is stored globally before the request goes out; the packet itself
            // carries only typeID.
            Game.Instance().GameSceneManager.mazeTimeLimit = mazeTimeLimit;
            // A MazeCostRequest packet with one int payload, answered through
            // EvnOnReceiveMazeCost.
            GarviTor.Net.NetPacket_Int msg = new GarviTor.Net.NetPacket_Int((ushort)GarviTor.Net.NetPacketDef.MazeCostRequest);
            msg.nValue = typeID;
            Game.Instance().SendPacket(msg);
        }
    }
}
