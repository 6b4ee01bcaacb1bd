/*
 * In-run status panel for the runner game: each frame it shows distance and coins and manages a
 * stack of item timer slots. Each slot is matched by its itemType to one of the Controller's four
 * item timers, limits and "got" flags. ShowUI consumes the flag to show a new slot, pushes the
 * other visible slots upward, sets the remaining-time fill and hides the slot when its time runs
 * out. The back key pauses the run and opens the pause panel while lives remain.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.UI.Common;

namespace GarviTor.UI
{
    public class UI_RunnerStatus : UIBase {
        public UILabel labelMeter;//现实跑了多少米的label
        public UILabel labelCount;//现实当前吃的金币的label
        public RunnerItemUI[] itemStateSet;//道具集合的显示

        void Update()
        {
            // Nothing updates until the runner Controller exists.
            if (Controller.instace != null)
            {
                labelMeter.text = "" + (int)GameAttribute.gameAttribute.distance;//每帧都进行显示
                labelCount.text = "" + (int)GameAttribute.gameAttribute.coin;
                for (int x = 0; x < itemStateSet.Length; x++)
                {
                    if (itemStateSet[x].itemType == Item.TypeItem.ItemJump)
                    {
                        ShowUI(itemStateSet[x], Controller.instace.timeJump, x, Controller.instace.doubleJumpLimitTime, ref Controller.instace.getJump);//二级跳
                    }
                    else if (itemStateSet[x].itemType == Item.TypeItem.ItemMagnet)
                    {
                        ShowUI(itemStateSet[x], Controller.instace.timeMagnet, x, Controller.instace.magnetLimitTime, ref Controller.instace.getMagnet);//吸铁石
                    }
                    else if (itemStateSet[x].itemType == Item.TypeItem.ItemMultiply)
                    {
                        ShowUI(itemStateSet[x], Controller.instace.timeMultiply, x, Controller.instace.multiplyLimitTime, ref Controller.instace.getMultiply);//双倍积分
                    }
                    else if (itemStateSet[x].itemType == Item.TypeItem.ItemSprint)
                    {
                        ShowUI(itemStateSet[x], Controller.instace.timeSprint, x, Controller.instace.sprintLimitTime, ref Controller.instace.getSprint);//无敌
                    }
                }
            }
        }

        /// <summary>
        /// Only activates the root, without calling the base OpenUI.
        /// </summary>
        public override void OpenUI(UIParameterBase parameter)
        {
            uiRoot.SetActive(true);
        }

        /// <summary>
        /// getItem is passed by reference, so setting it false consumes the Controller's flag and
        /// an item pickup moves the slots only once. A new slot starts at (-300, -150), and every
        /// other visible slot moves up 120, so the newest sits at the bottom.
        /// </summary>
        private void ShowUI(RunnerItemUI ui, float time, int i, float limitTime, ref bool getItem)//通用显示道具的
        {
            if (time > 0)
            {
                if (getItem == true)
                {
                    getItem = false;
                    if (!ui.gameObject.activeInHierarchy)
                    {
                        ui.transform.localPosition = new Vector3(-300, -150, 0);
                        for (int x = 0; x < itemStateSet.Length; x++)
                        {
                            if ((i != x) && (itemStateSet[x].gameObject.activeInHierarchy))
                            {
                                itemStateSet[x].transform.localPosition += new Vector3(0, 120, 0);
                            }
                        }
                        ui.gameObject.SetActive(true);
                        // The fade-out tween is switched off and alpha is snapped to 1, in case an
                        // earlier expiry left the slot faded.
                        ui.gameObject.GetComponent<UITweener>().enabled = false;
                        TweenAlpha.Begin(ui.gameObject, 0, 1);
                    }
                }

                // Fraction of time left; e.g. 2 of a 10 s limit is 0.2, below 0.25, so the
                // fade-out tween starts.
                ui.sprite.fillAmount = time / limitTime;
                if (ui.sprite.fillAmount < 0.25)
                {
                    ui.gameObject.GetComponent<UITweener>().enabled = true;
                    ui.gameObject.GetComponent<UITweener>().PlayForward();//当剩余时间小于0.25的时候，进行显示取消动画
                }
            }
            else
            {
                if (ui.gameObject.activeInHierarchy)
                {
                    for (int x = 0; x < itemStateSet.Length; x++)
                    {
                        if ((i != x) && (itemStateSet[x].gameObject.activeInHierarchy))
                        {
                            // Only slots above the expiring one move down 120, closing its gap.
                            if (itemStateSet[x].transform.localPosition.y > itemStateSet[i].transform.localPosition.y)
                            {
                                itemStateSet[x].transform.localPosition += new Vector3(0, -120, 0);
                            }
                        }
                    }
                    ui.gameObject.SetActive(false);
                }
            }
        }

        public override void OnKeyMenuThis()
        {

        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            // With no lives left, the back key neither pauses nor opens the pause panel.
            if (GameAttribute.gameAttribute.life > 0)
            {
                GameAttribute.gameAttribute.Pause(true);
                Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_Runner_Pause, null);
            }
        }

        public override void ResetUI()
        {
            base.ResetUI();
            // Hides every item slot so the next run starts with an empty stack.
            foreach (RunnerItemUI item in itemStateSet)
            {
                item.gameObject.SetActive(false);
            }
        }
    }
}
