/*
 * Achievement list screen. Buttons 1 to 6 pick a category by storing it in m_list.m_dwData and
 * asking for page 0 again. Button 7 looks up the highlighted row's name among the list's entries
 * and opens UI_AchieveInfo for it. The total achievement points come from AchievementManager when
 * the screen opens, and the back key returns to the main menu.
 */
using UnityEngine;

namespace GarviTor.UI
{
    public class UI_Achievement : UIBase
    {
        public UIList m_list;  //list
        public byte m_yShowAchieveType = 5;

        public UILabel labTotalPoint;

        //-----------------------
        //  函数实现部分
        //-----------------------

        public override void Envent(UIEventIndex idx)
        {
            base.Envent(idx);
            if(usingThis == false)
            {
                return;
            }
			
			// m_list must be a UIAchievementList. Entries are matched to the highlighted row by
			// name, and nothing opens when no entry matches.
			if (idx == UIEventIndex.UIEI_ButtonClicked_7 && m_list.m_strKeyword != null && m_list.m_strKeyword != string.Empty)
			{
				GarviTor.Net.SAchievementInfo pInfo = null;
				foreach (GarviTor.Net.SAchievementInfo p in (m_list as UIAchievementList).friendList)
				{
					if (p.m_strName == m_list.m_strKeyword)
					{
						pInfo = p;
						break;
					}
				}

				if (pInfo != null)
				{
					UI_AchieveInfo_Parameter param = new UI_AchieveInfo_Parameter();
					param.m_nGetParameter = pInfo.m_dwGetParameter;
					param.m_nGetTime = pInfo.m_tGetTime;
					param.m_nParameter = pInfo.m_dwAchieveParameter;
					param.m_nPoint = (int)pInfo.m_dwPoint;
					param.m_strDes = pInfo.m_strDec;
					param.m_strGiftName = pInfo.m_strGiftName;
					param.m_strName = pInfo.m_strName;
					param.m_yShowType = pInfo.m_eAchieveType;
					param.m_strSprite = pInfo.m_strIcon;
                    // False makes the details popup reset this list's selection when it closes.
                    param.m_bClose = false;
					// The popup is anchored to the highlighted row's transform.
					Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_AchieveInfo, param, m_list.CurrentSelectObject.transform);
				}
			}
        }

        public override void OpenUI(UIParameterBase parameter)
        {
            base.OpenUI(parameter);

            m_list.gameObject.SetActive(true);

            labTotalPoint.text = string.Empty + Game.Instance().AchievementManager.m_nTotalAchievePoint;
        }
        public void ReSetSelObj()
        {
        }
        public override void SelectEvent(UIEventIndex idx)
        {
            base.SelectEvent(idx);
            if (usingThis == false)
            {
                return;
            }

            // Button 1 selects category 5; buttons 2 to 6 use their event index value minus one.
            // Each choice restarts the list at page 0 as OpenList.
            if (idx == UIEventIndex.UIEI_ButtonClicked_1)
            {
                m_list.m_dwData = 5;
                m_list.RequestSynList(ListUpdateType.OpenList, 0, 0);
            }
            else if(idx >= UIEventIndex.UIEI_ButtonClicked_2 && idx <= UIEventIndex.UIEI_ButtonClicked_6)
            {
                m_list.m_dwData = (uint)idx-1;
                m_list.RequestSynList(ListUpdateType.OpenList, 0, 0);
            }
            else
            {
                return;
            }
        }
        public void ConfirmDeleteFriend()
        {
            Game.Instance().UnitManager.FriendUnit.DeleteFriend(m_list.m_strKeyword);
        }

        //按返回键,按返回键一般表示关闭该UI界面
        public override void OnKeyBackThis()
        {
            base.OnKeyBackThis();

            Game.Instance().UIManager.Controller.CloseThisOpenNextUI(this.UIType, UIType.UIT_MainMenuCtrl, null, null);
        }

        public override void OnKeyMenuThis()
        {
            base.OnKeyMenuThis();

            Game.Instance().UIManager.Controller.CloseUI(this.UIType);
        }
    }
}
