/*
 * Elapsed-time display. OpenUI sets the static playing flag and records a real-time start. Each
 * frame, Update formats the seconds since that start as MM:SS in m_Time, and stops once 100
 * minutes have passed. ResetUI only hides the root and leaves playing as it is.
 */
using UnityEngine;

using GarviTor.UI;

namespace GarviTor.UI
{
    public class UI_TongTianTimeInfo : UIParameterBase
    {
        //Avatar在界面中的排序ＩＤ
        public int nSortID = 0;
    }

    public class UI_TongTianTime : UIBase
    {
        //静态参数
        public static bool playing = false;

        //变量
        public UILabel m_Time;
        /// <summary>
        /// Real seconds since startTime, recomputed every frame, including frames before OpenUI has
        /// run.
        /// </summary>
        public float myTime = 0;
        public float startTime = 0;

        /// <summary>
        /// 改变时间显示
        /// </summary>
        public void ShowTime(float fTime)
        {
            //显示计时
            m_Time.text = string.Empty + (int)(fTime / 600) % 10 + (int)(fTime / 60) % 10 + ":" + (int)fTime % 60 / 10 % 10 + (int)fTime % 10;
        }

        /// <summary>
        /// ShowTime builds the digits one by one. For 754.3 s: (int)(754.3/600)%10=1,
        /// (int)(754.3/60)%10=2, 754%60/10=3, 754%10=4, giving "12:34".
        /// </summary>
        void Update()
        {
            //计时器
            myTime = Time.realtimeSinceStartup - startTime;

            // After 100 minutes the label stops updating and keeps its last text. The minute
            // digits would wrap at 100 anyway.
            if (myTime >= 100 * 60) //100分钟
            {
                return;
            }

            //显示当前时间
            ShowTime(myTime);
        }

        //重写OpenUI
        public override void OpenUI(UIParameterBase parameter)
        {
            //把静态变量改为true
            playing = true;

            myTime = 0;
            // realtimeSinceStartup ignores timeScale, so pausing does not stop this clock.
            startTime = Time.realtimeSinceStartup;

            //打开界面
            uiRoot.SetActive(true);
        }

        public override void ResetUI()
        {
            //关闭窗口
            uiRoot.SetActive(false);
        }

        void OnDestroy()
        {
            Debug.Log("Destroy!!!!");
        }
    }
}
