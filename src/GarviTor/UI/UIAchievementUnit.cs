/*
 * Shows one achievement's name and icon and decides whether the cover sprite stays over it. Clear
 * turns the cover on and Activity only ever turns it off, so a unit must be cleared before it is
 * reused for different data.
 */
using UnityEngine;
using GarviTor.Net;
using GarviTor.Unit;
using GarviTor.UI;

namespace GarviTor.UI
{
    public class UIAchievementUnit : UIListUnit
    {
        /// <summary>
        /// 称号名称
        /// </summary>
        public UILabel m_labelName;
        /// <summary>
        /// 隐藏图标
        /// </summary>
        public UISprite m_picHide;
        /// <summary>
        /// 称号图标
        /// </summary>
        public UISprite m_picTitle;

        public override void Activity(GarviTor.Common.Infobase o = null)
        {
            base.Activity(o);

            SAchievementInfo achievementInfo = o as SAchievementInfo;
            m_strKeyword = achievementInfo.m_strName;
            // 名称
            m_labelName.text = achievementInfo.m_strName;

            // 图片称号
            m_picTitle.spriteName = achievementInfo.m_strIcon;

            // Level achievements uncover when m_dwAchieveParameter reaches m_dwGetParameter, for
            // example 30 against 25. Other types uncover when it is at most m_dwGetParameter, for
            // example 10 against 12. A zero m_dwGetParameter keeps the cover on in both cases.
            if (achievementInfo.m_eAchieveType == (byte)GarviTorAchievementType.GarviTorAchievementType_Level)
            {
                if (achievementInfo.m_dwAchieveParameter >= achievementInfo.m_dwGetParameter && achievementInfo.m_dwGetParameter != 0)          //黑色遮住不见 // 条件
                {
                    m_picHide.enabled = false;
                }
            }
            else
            {
                if (achievementInfo.m_dwAchieveParameter <= achievementInfo.m_dwGetParameter && achievementInfo.m_dwGetParameter != 0)          //黑色遮住不见 // 条件
                {
                    m_picHide.enabled = false;
                }
            }
        }

    

        public override void Clear()
        {
            base.Clear();
            m_strKeyword = string.Empty;
            m_picHide.enabled = true;
        }

    }
}
