/*
 * Short popup announcing a gained achievement with its name, points and icon; it hides itself two
 * seconds after opening. Opening it again while it is shown refreshes the content and restarts the
 * two seconds.
 */
using UnityEngine;
using System.Collections;

namespace GarviTor.UI
{
    public class UI_AchievementComplete_Parameter : UIParameterBase
    {
        public string m_strName;
        public int m_nPoint;
        public string m_strIcon;
    }

    public class UI_AchieveComplete : UIBase
    {
        public UILabel UI_Name; //name label
        public UILabel UI_Point; //point label
        public UISprite picAchieve;

        //-----------------------
        //  函数实现部分
        //-----------------------

        public override void OpenUI(UIParameterBase parameter)
        {
            UI_AchievementComplete_Parameter param = parameter as UI_AchievementComplete_Parameter;
            // Stops the timer of an earlier popup, so it cannot close this one early.
            StopAllCoroutines();

            uiRoot.SetActive(true);

            UI_Name.text = param.m_strName;

            string tmp = string.Empty + param.m_nPoint;
            UI_Point.text = tmp;

            picAchieve.spriteName = param.m_strIcon;

            StartCoroutine(CloseFinishAchievementUI());
        }


        /// <summary>
        /// The wait follows scaled game time; the ResetUI call at the end also stops this
        /// coroutine.
        /// </summary>
        IEnumerator CloseFinishAchievementUI()
        {
            yield return new WaitForSeconds(2.0f);

            uiRoot.SetActive(false);
            ResetUI();
        }


        /// <summary>
        /// Used both by the timer and from outside to hide the popup at once, cancelling any
        /// pending timer.
        /// </summary>
        public override void ResetUI()
        {
            StopAllCoroutines();
            uiRoot.SetActive(false);
        }

    }
}
