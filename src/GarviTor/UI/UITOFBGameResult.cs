/*
 * Match result screen listing players with their two numbers a page at a time. OpenUI takes the
 * list from a UITOFBGameResult_Parameter, collects the slots once, fills page 1 and updates the
 * indicator; NextPage and PreviousPage refill the same slots. Button 1 and back close the screen,
 * button 2 enters the main city scene, and menu closes it and opens the main menu in one call.
 */
using UnityEngine;
using System.Collections.Generic;
using GarviTor.UI;
using GarviTor.UI.Event;
using GarviTor.Manager;
using GarviTor.Common;

namespace GarviTor.UI
{
	/// <summary>
	/// 比赛结果列表的显示
	/// </summary>
	public class UITOFBGameResult : UIBase
	{
		/// <summary>
		/// 物体集合
		/// </summary>
		public GameObject grid;
		/// <summary>
		/// 上按钮
		/// </summary>
		public UISprite LeftOrUp;
		/// <summary>
		/// 下按钮
		/// </summary>
		public UISprite RightOrDown;
		/// <summary>
		/// 页数
		/// </summary>
		public UILabel showPage;

		/// <summary>
		/// 总数据数
		/// </summary>
		protected int countOfList;
		//每一页可以显示的对象
		protected UITOFBInfo[] pageUnits;
		//总页数
		protected int totalPages;
		//当前页
		protected int page;
		//数据集合
		protected List<TofbPlayerInfo> friendList;

		/// <summary>
		/// 消息处理对应ui初始化之前调用
		/// </summary>
		/// <param name="parameter"></param>
		public override void OpenUI(UIParameterBase parameter)
		{
			base.OpenUI(parameter);
			// The parameter has to be a UITOFBGameResult_Parameter; the as cast gives null for any
			// other type, and the next line reads from it.
			UITOFBGameResult_Parameter param = parameter as UITOFBGameResult_Parameter;
			friendList = param.m_lList;
			countOfList = friendList.Count;

			if (pageUnits == null) {
				pageUnits = new UITOFBInfo[grid.transform.childCount];
				for (int i = 0; i < grid.transform.childCount; i++)
				{
					// Slots are collected once, in child order, which fixes which slot shows which
					// player.
					pageUnits [i] = grid.transform.GetChild (i).GetComponent<UITOFBInfo> ();
					pageUnits [i].Clear ();
				}
			}

			// Slots are cleared each time the screen opens, so rows from a previous match
			// do not stay visible past the new entries.
			for (int i = 0; i < pageUnits.Length; i++)
			{
				pageUnits [i].Clear ();
			}

			// Ceiling division: 9 players over 4 slots gives 8/4+1 = 3 pages; no players gives 1
			// page. Requires grid to have at least one child.
			totalPages = (countOfList - 1) / pageUnits.Length + 1;

			// One page fills only as many slots as there are players; more pages fill every slot
			// with the first players.
			if (totalPages == 1) {
				for (int i = 0; i < countOfList; i++)
				{
					pageUnits [i].Activity (friendList [i]);
				}
			}
			else
			{
				for (int i = 0; i < pageUnits.Length; i++)
				{
					pageUnits [i].Activity (friendList [i]);
				}
			}
			page = 1;
			ShowPage ();
		}

		/// <summary>
		/// 展示第page页
		/// </summary>
		protected void ShowPage()
		{
			showPage.text = "(" + page + "/" + totalPages + ")";

			if (page == totalPages)
			{
				if (RightOrDown != null)
				{
					RightOrDown.alpha = 0;
				}
			}
			else
			{
				if (RightOrDown != null)
				{
					RightOrDown.alpha = 1;
				}
			}

			if (page == 1)
			{
				if (LeftOrUp != null)
				{
					LeftOrUp.alpha = 0;
				}
			}
			else
			{
				if (LeftOrUp != null)
				{
					LeftOrUp.alpha = 1;
				}
			}
		}

		/// <summary>
		/// 下一页
		/// </summary>
		public bool NextPage()
		{
			if (page >= totalPages)
			{
				return false;
			}

			page++;
			// Last page may be partial: 9 players over 4 slots, page 3 fills slot 0 with player 8
			// and clears slots 1 to 3.
			if (page == totalPages)
			{
				int num = 0;
				for (int i = (page - 1) * pageUnits.Length; i < countOfList; i++)
				{
					pageUnits[num].Activity(friendList[i]);
					num++;
				}

				for (int i = num; i < pageUnits.Length; i++)
				{
					pageUnits[i].Clear();
				}
			}
			else
			{
				int num = 0;
				for (int i = (page - 1) * pageUnits.Length; i < pageUnits.Length * page; i++)
				{
					pageUnits[num].Activity(friendList[i]);
					num++;
				}
			}
			ShowPage();
			return true;
		}

		/// <summary>
		/// 上一页
		/// </summary>
		public bool PreviousPage()
		{
			if (page <= 1)
			{
				return false;
			}

			page--;
			int num = 0;
			// The page reached going back is full, so every slot is refilled and reshown.
			for (int i = (page - 1) * pageUnits.Length; i < pageUnits.Length * page; i++)
			{
				pageUnits[num].Activity(friendList[i]);
				num++;
			}

			ShowPage();
			return true;
		}

		public override void OnKeyBackThis()
		{
			base.OnKeyBackThis();
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		}

		public override void OnKeyMenuThis()
		{
			base.OnKeyMenuThis();
			// Menu closes this screen and opens the main menu.
			Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_MainMenuCtrl);
		}

		/// <summary>
		/// 消息事件处理
		/// </summary>
		/// <param name="idx">事件序号</param>
		public override void Envent(UIEventIndex idx)
		{
			base.Envent(idx);
			// Button 1 closes the screen; button 2 enters the scene without closing the screen
			// first.
			if (idx == UIEventIndex.UIEI_ButtonClicked_1)
			{
				Game.Instance().UIManager.Controller.CloseUI(UIType);
			}
			else if (idx == UIEventIndex.UIEI_ButtonClicked_2)
			{
				//返回主城
				Game.Instance().GameSceneManager.EnterScene(GameSceneType.SquareMainCity, false);
			}
		}
	}

}
