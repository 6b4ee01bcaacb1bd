/*
 * Shows a red message that appears at once, stays for 5 s, fades out over 0.5 s and then resets
 * the panel. Reopening restarts the timer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GarviTor.UI
{
    //视频结束提示类
    public class UI_RedMessage_Parameter : UIParameterBase
    {
        public string m_strMessage;

        public UI_RedMessage_Parameter(string strMessage)
        {
            m_strMessage = strMessage;
        }
    }
    //视频结束提示界面
    public class UI_RedMessage : UIBase
    {
        public UILabel m_labelRedMessage;

        //开启界面
        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);


            // The parameter must be a UI_RedMessage_Parameter; with any other type param is null,
            // and reading its message throws.
            UI_RedMessage_Parameter param = parameter as UI_RedMessage_Parameter;

            //停止所有协程
            StopAllCoroutines();

            // A zero-length tween sets the alpha to 1 at once, undoing a fade left from an earlier
            // showing.
            TweenAlpha.Begin(gameObject, 0.0f, 1.0f);

            m_labelRedMessage.text = param.m_strMessage;
            //开启显示协程
            StartCoroutine(ShowMessage());
        }

        //显示方法
        private System.Collections.IEnumerator ShowMessage()
        {
            yield return new WaitForSeconds(5.0f);
            TweenAlpha.Begin(gameObject, 0.5f, 0.0f);

            // Waits a bit longer than the 0.5 s fade so it finishes before ResetUI.
            yield return new WaitForSeconds(0.6f);
            ResetUI();
        }
    }
}
