/*
 * Prompts the player to resume a movie from a saved playback position, given in milliseconds and
 * shown as hours:minutes:seconds or minutes:seconds. On open it reads the position from
 * UI_ContinuePlayMovie_Parameter, finds the PrivateCinemaController on the object tagged as the
 * scene controller, and starts a ten-second timer that force-closes the prompt. Button 1 seeks the
 * media controller to the saved position, deletes the PlayerPrefs entry keyed by the media file
 * name, cancels the timer and closes. The back and menu keys only close.
 */
using System.Collections;
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
    public class UI_ContinuePlayMovie : UIBase
    {
        public UILabel m_LabelText; //观看历史时间

        private int m_nLastSeekPosition;

        private PrivateCinemaController controller; //小放映厅业务

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            UI_ContinuePlayMovie_Parameter para = parameter as UI_ContinuePlayMovie_Parameter;

            controller = GameObject.FindGameObjectWithTag(GarviTor.Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<PrivateCinemaController>();

            m_nLastSeekPosition = para.m_nLastSeekPos;

            string strText = string.Empty;

            // The parts are not zero-padded: 3725000 ms gives 3725 s and the text "1:2:5", while
            // 90500 ms gives 90 s and "1:30".
            int nSecond = m_nLastSeekPosition / 1000;

            if (nSecond >= 3600)
            {
                strText = string.Empty + (nSecond / 60 / 60) + ":" + (nSecond / 60 % 60) + ":" + (nSecond % 60);
            }
            else
            {
                strText = string.Empty + (nSecond / 60) + ":" + (nSecond % 60);
            }
            m_LabelText.text = "您上次观看到" + strText;

            StartCoroutine(AutoCloseUI());
        }

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);

            if (!usingThis)
            {
                return;
            }

            if (idx == UIEventIndex.UIEI_ButtonClicked_1)//继续播放
            {
                controller.mediaController.JumpPlay(m_nLastSeekPosition);
                //删除本地数据
                PlayerPrefs.DeleteKey(controller.mediaController.m_strFileName);
                // Stopping the timer here keeps AutoCloseUI from force-closing this UI again after
                // it has already closed.
                StopAllCoroutines();
                Game.Instance().UIController.CloseUI(UIType);
            }
        }

        //自动关闭界面，默认选择
        private IEnumerator AutoCloseUI()
        {
            yield return new WaitForSeconds(10f);
            Game.Instance().UIController.ForcedCloseUI(UIType);
        }

        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();
            if (usingThis)
            {
                Game.Instance().UIController.CloseUI(UIType);
            }
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();
            if (usingThis)
            {
                Game.Instance().UIController.CloseUI(UIType);
            }
        }
    }
}
