using UnityEngine;
using System;

using GarviTor.Common;
using GarviTor.Net;

// Index = 0,就是按回车键

namespace GarviTor.UI {
	/// <summary>
	/// UI_MoreFriend.
	/// 
	/// </summary>
	public class UI_MoreFriend : UIBase {
		
		public UIList m_list;
		
		/// <summary>
		/// Index = 0,就是按回车键
		/// End = 1,就是按回退键,关闭，
		/// ButtonClicked = 2,列表按钮被点击,选中的是按钮.
		/// StickMenu = 3,List换行时.
		/// Menu = 4,按菜单键.
		/// Back = 5,按菜单键.
		/// </summary>
		/// <param name="idx">参数idx.</param>
		public override void Envent(UIEventIndex idx) {
			base.Envent(idx);
			
			
			if(!usingThis) return;

			// The keyword is the selected friend's name. It is matched exactly against the loaded
			// friend list, and no match opens nothing.
			if(idx == UIEventIndex.UIEI_ButtonClicked_1) {
				if(m_list.m_strKeyword != null && m_list.m_strKeyword != String.Empty)
				{
					FriendInfo tagFriendInfo = null;
					foreach(FriendInfo tli in (m_list as UIFriendList).friendList)
					{
						if(tli.strCharacterName == m_list.m_strKeyword)
						{
							tagFriendInfo = tli;
							break;
						}
					}
					if(tagFriendInfo != null)
						Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_DiscForMoreFriend, new UI_Disc_Parameter(tagFriendInfo), m_list.CurrentSelectObject.transform);
				}
			}
		}
		
		public void ConfirmDeleteFriend()
		{
			Game.Instance().UnitManager.FriendUnit.DeleteFriend(m_list.m_strKeyword);
		}
		
		public override void OnKeyBackThis() {
			base.OnKeyBackThis();
			Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_MainMenuCtrl, null, null);
		}

		public override void OnKeyMenuThis() {
			base.OnKeyMenuThis();
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		}
		
		public void UpDateList()
		{
			// Refreshes the current page. CurrentPage is the zero-based index, and the row count is
			// the number of list slots.
			m_list.RequestSynList(ListUpdateType.UpDate, m_list.CurrentPage, m_list.m_units.Length);
		}
	}
}
