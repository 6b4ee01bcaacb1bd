/*
 * Shows a finished run's time as single digits spread over six labels, and on the first button's
 * click enters the SquareCarnivalHall scene; the time reaches OpenUI inside a
 * UI_CazyMazeGameResult_Parameter, which callers must pass.
 */
using UnityEngine;

namespace GarviTor.UI
{
    /// <summary>
    /// Shows the result time as digits in the form 0H:MM:SS (H under 10). labTime0 is always "0".
    /// </summary>
    public class UI_CazyMazeGameResult : UIBase
    {
        public UILabel labTime0;
        public UILabel labTime1;
        public UILabel labTime2;
        public UILabel labTime3;
        public UILabel labTime4;
        public UILabel labTime5;

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            // Any other parameter type gives null here, and reading p.m_fTime below then throws.
            UI_CazyMazeGameResult_Parameter p = parameter as UI_CazyMazeGameResult_Parameter;

            labTime0.text = "0";
            // Seconds are truncated first. For 3725 s: 1, 0, 2, 0, 5, which reads 01:02:05.
            labTime1.text = "" + ((int)p.m_fTime / 3600) % 10;
            // Each digit divides the whole seconds by its place value and keeps one digit, using
            // mod 6 for the tens of minutes and of seconds; from ten hours on, only the last hour
            // digit is kept.
            labTime2.text = "" + ((int)p.m_fTime / 600) % 6;
            labTime3.text = "" + ((int)p.m_fTime / 60) % 10;
            labTime4.text = "" + ((int)p.m_fTime / 10) % 6;
            labTime5.text = "" + ((int)p.m_fTime) % 10;
        }

        public override void Envent(UIEventIndex idx)
        {
            // Events are ignored while usingThis is false.
            if (usingThis == false)
            {
                return;
            }

            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                Game.Instance().GameSceneManager.EnterScene(Manager.GameSceneType.SquareCarnivalHall, false);
            }
        }
    }

    public class UI_CazyMazeGameResult_Parameter : UIParameterBase
    {
        public float m_fTime;
        public UI_CazyMazeGameResult_Parameter(float fTime)
        {
            m_fTime = fTime;
        }
    }
}
