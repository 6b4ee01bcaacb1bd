/*
 * Recentres the view. Opening starts a 5 s countdown with the cursor hidden; when it ends, or when
 * button 1 is pressed first, the player's yaw is turned so the stored reference direction matches
 * where the head is looking. The head's direction is then saved as the new reference. The screen
 * object's pitch is set from the head pitch within a fixed range. m_coWait tracks whether the
 * countdown is still running, so the cursor is shown once when it stops.
 */
using System.Collections.Generic;
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
    //界面类
    public class UI_ResetScreen : UIBase
    {
        //界面结构
        public UILabel m_labelNum;
        public UISprite m_spriteTimer;

        //缓存屏幕体
        GameObject m_gScreen;

        //计数协程
        Coroutine m_coWait;

        //响应按钮事件
        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);
            //事件响应
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                GameObject Player = GameObject.FindGameObjectWithTag("Player");

                if (Player)
                {
                    //主角转向
                    Player.transform.eulerAngles = new Vector3(0, Player.transform.eulerAngles.y + (Game.Instance().PlayerSettingManager.rightDirection.y - GameObject.FindGameObjectWithTag("Head").transform.eulerAngles.y), 0);

                    //重置理想朝向
                    Game.Instance().PlayerSettingManager.rightDirection = GameObject.FindGameObjectWithTag("Head").transform.eulerAngles;

                    //重置小角色朝向
                    if (Player.GetComponent<ChiefRoleController>() != null)
                    {
                        Player.GetComponent<ChiefRoleController>().ResetRotation();
                    }

                    //计算屏幕朝向
                    float xRot = GameObject.FindGameObjectWithTag("Head").transform.eulerAngles.x;

                    // Euler pitch is in 0..360: values in (275, 359) are kept; (180, 275) becomes
                    // 275; anything else becomes 359, including 0..180 and exactly 275 or 359.
                    // E.g. 300 stays, 200 becomes 275, 30 becomes 359.
                    if (xRot > 275.0f && xRot < 359.0f)
                    {
                        //不变
                    }
                    else if (xRot > 180.0f && xRot < 275.0f)
                    {
                        xRot = 275.0f;
                    }
                    else if (xRot > 359.0f)
                    {
                        xRot = 359.0f;
                    }
                    else
                    {
                        xRot = 359.0f;
                    }

                    //重置屏幕
                    m_gScreen.transform.localEulerAngles = new Vector3(xRot, m_gScreen.transform.localEulerAngles.y, m_gScreen.transform.localEulerAngles.z);
                }

                // A press before the countdown ends stops it, so the view is not recentred again.
                StopAllCoroutines();
                // A manual press during the countdown shows the cursor here; the coroutine clears
                // m_coWait before its own call, so this branch is skipped and it shows the cursor
                // itself.
                if (m_coWait != null)
                {
                    m_coWait = null;
                    RayCast.ShowCursor();
                }

                Game.Instance().UIController.CloseUI(UIType);
            }
        }

        //开启界面方法
        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            //缓存屏幕的物体
            m_gScreen = GameObject.FindGameObjectWithTag("Screen");

            m_coWait = StartCoroutine(WaitResetScreen());

            RayCast.HideCursor();
        }

        //计数方法
        System.Collections.IEnumerator WaitResetScreen()
        {
            float fMyTime = 0.0f;

            // Unscaled time keeps the countdown running while the time scale is changed.
            while (fMyTime < 5.0f)
            {
                fMyTime += Time.unscaledDeltaTime;

                float fTmp = 5.0f - fMyTime;

                // Rounds up for display; e.g. 4.7 s left shows 5 and 0.1 s shows 1, while the fill
                // falls from 1 to 0.
                m_labelNum.text = string.Empty + ((int)(fTmp) + 1);
                m_spriteTimer.fillAmount = fTmp / 5.0f;

                yield return null;
            }

            // Cleared before Envent so the button path does not treat the countdown as
            // interrupted.
            m_coWait = null;

            Envent(UIEventIndex.UIEI_ButtonClicked_1);

            RayCast.ShowCursor();
        }
    }
}
