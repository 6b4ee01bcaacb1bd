/*
 * Pages through one wallet's items, chosen by m_type, in a grid of UIItemInfo slots. OpenUI
 * subscribes to that wallet's update event and requests page 1. NextPage and PreviousPage change
 * m_nPage, record the direction in updateType and request the page again. The reply reaches
 * HandleEvnOnUpdateAllItems, which fills slots only when the reply's page matches m_nPage, clears
 * unused slots on the last page and moves controller selection. ShowPage then refreshes the page
 * counter and hides the arrow at either end.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.UI
{
	public class UIBackPack : UIBase
	{
		public GameObject grid;
		
		public UISprite LeftOrUp;
		
		public UISprite RightOrDown;
		
		public UILabel showPage;
		
		public GameObject firstItem;

        public int m_type = 0;
		
		// 总项数
		private int countOfList = 0;
		
		// 列表UI项目数组
		private UIItemInfo[] pageUnits;
		
		// 总页数
		private int totalPages = 0;
		
		// 背包物品列表
		private List<string> listOfString;

		/// <summary>
		/// While this is true, OpenUI skips its setup. The first wallet reply and ResetUI set it
		/// false again, and HandleEvnOnUpdateAllItems uses it to tell the first reply from later
		/// ones.
		/// </summary>
		private bool firstTime = false;

		/// <summary>
		/// This is the slot index passed to NextPage. If that slot is hidden after moving forward
		/// onto a short last page, selection moves to the last filled slot.
		/// </summary>
		private int m_index = 0;
		//当前页码
		private int m_nPage = 1;

		/// <summary>
		/// Records why the next matching reply is expected. Down and Up follow page turns, Delete
		/// follows a step back from an emptied last page, and the Down, Up and Delete branches each
		/// return it to Reset.
		/// </summary>
		private UpdateType updateType = UpdateType.Reset;
		protected void OnDestroy()
		{
			Game.Instance().BackPackManager.m_sWallet[m_type].EvnOnUpdateAllItems -= this.HandleEvnOnUpdateAllItems;
		}

		public override void ResetUI()
		{
			base.ResetUI();
			firstTime = false;
			// Unsubscribing here pairs with the subscription made in OpenUI.
			Game.Instance().BackPackManager.m_sWallet[m_type].EvnOnUpdateAllItems -= this.HandleEvnOnUpdateAllItems;
		}
		
		public override void OpenUI(UIParameterBase parameter)
		{
			base.OpenUI(parameter);
			if (firstTime)
				return;
			firstTime = true;
			Game.Instance().BackPackManager.m_sWallet[m_type].EvnOnUpdateAllItems -= this.HandleEvnOnUpdateAllItems;
			Game.Instance().BackPackManager.m_sWallet[m_type].EvnOnUpdateAllItems += this.HandleEvnOnUpdateAllItems;
			
			// The slot array is built once from the grid's children. Each slot gets its index for
			// its page-change handlers and starts hidden.
			if (pageUnits == null)
			{
				pageUnits = new UIItemInfo[grid.transform.childCount];
				
				for (int i = 0; i < grid.transform.childCount; i++)
				{
					pageUnits[i] = grid.transform.GetChild(i).GetComponent<UIItemInfo>();
					pageUnits[i].SetIndex(i);
					pageUnits[i].Clear();
				}
			}
			m_nPage = 1;
			
            RequestSynchWallet();

		}

        private void RequestSynchWallet() {
            // The backpack wallet is refreshed through the manager's own page call, and every
            // other wallet type asks its wallet object directly.
            if (m_type != (int)ZSWalletType.EZSWT_Backpack)
                Game.Instance().BackPackManager.m_sWallet[m_type].AskPageByIndex(m_nPage - 1);
            else {
                Game.Instance().BackPackManager.UpdataBackPage(m_nPage - 1, (byte)m_type);
            }
        }

		// 翻入下一页
		public void NextPage(int index)
		{
			// Until the first reply, totalPages is 0, so this check makes page turns do nothing
			// before then.
			if (m_nPage >= totalPages)
				return;
			++m_nPage;
			updateType = UpdateType.Down;
			m_index = index;
            RequestSynchWallet();
		}
		
		// 翻回上一页
		public void PreviousPage()
		{
			if (m_nPage <= 1)
				return;
			--m_nPage;
			updateType = UpdateType.Up;
            RequestSynchWallet();
		}
		
		// 刷新项目日志显示
		private void ShowPage()
		{
			showPage.text = "("+m_nPage+"/"+totalPages+")";
			
			// Alpha 0 hides an arrow without disabling it. With a single page, both arrows hide
			// and the counter reads (1/1).
			if (m_nPage == totalPages){
				if(RightOrDown != null)
					RightOrDown.alpha = 0;
			}else{
				if(RightOrDown != null)
					RightOrDown.alpha = 1;
			}
			
			if (m_nPage == 1){
				if(LeftOrUp != null)
					LeftOrUp.alpha = 0;
			}else{
				if(LeftOrUp != null)
					LeftOrUp.alpha = 1;
			}
		}
		
		// 更新背包物品显示
		private void HandleEvnOnUpdateAllItems(List<ZSGoods> list, int curPage, uint totalNum)
		{
			if (firstTime)
			{
				countOfList = (int)totalNum;
				//计算页码总数
				totalPages = (countOfList - 1) / pageUnits.Length + 1;
				if(totalPages == 1){
					for (int i = 0; i < list.Count; i++)
					{
						pageUnits[i].Activity(list[i]);
					}
					for (int j = list.Count; j < pageUnits.Length; j ++)
						pageUnits[j].Clear();
				}else{					
					// With more than one page, the first reply fills slots only if it is for the
					// current page.
					if (m_nPage - 1 == curPage)
					{
						
						for (int i = 0; i < pageUnits.Length; i++)
						{
							pageUnits[i].Activity(list[i]);
						}
					}
				}
				firstTime = false;
				UICamera.currentScheme = UICamera.ControlScheme.Controller;
				UICamera.selectedObject = firstItem;
			}else {
				// Later replies for any other page fill nothing, but ShowPage below still runs.
				if (m_nPage - 1 == curPage)
				{
					if (updateType == UpdateType.Down)
					{
						// The last page may be only partly full, so only list.Count slots are
						// filled and the rest are cleared.
						if (m_nPage == totalPages)
						{
							int i = 0;
							for (; i < list.Count; i++)
							{
								pageUnits[i].Activity(list[i]);
							}
							
							int last = i - 1;
							
							//全部clear，防止产生遗落物品的情况
							for (int j = i; j < pageUnits.Length; j ++)
								pageUnits[j].Clear();
							
							//判断，如果光标指向的物品消失了，则定位到最后一个物品上
							if (!pageUnits[m_index].contains.activeInHierarchy && last >= 0)
							{
								UICamera.currentScheme = UICamera.ControlScheme.Controller;
								UICamera.selectedObject = pageUnits[last].selectObj;
							}
						}
						else
						{
							for (int i = 0; i < pageUnits.Length; i++)
							{
								pageUnits[i].Activity(list[i]);
							}
						}
						updateType = UpdateType.Reset;
					}else if (updateType == UpdateType.Up)
					{
						
						for (int i = 0; i < pageUnits.Length; i++)
						{
							pageUnits[i].Activity(list[i]);
						}
						updateType = UpdateType.Reset;
					}else if(updateType == UpdateType.Delete){
						// The total is read again because items were removed since it was last
						// computed.
						countOfList = (int)totalNum;
						//计算页码总数
						totalPages = (countOfList - 1) / pageUnits.Length + 1;

						// The page stepped back to is now the last one and may be only partly full.
						int i = 0;
						for (; i < list.Count; i++)
						{

							pageUnits[i].Activity(list[i]);
						}
						for (int j = i; j < pageUnits.Length; j ++)
							pageUnits[j].Clear();
						updateType = UpdateType.Reset;
					}else if(updateType == UpdateType.Reset){
						if (m_nPage == totalPages)
						{
							// An empty last page after page 1 means its items were removed. The
							// code steps back one page, marks the request as Delete and waits for
							// that reply instead of drawing.
							if(list.Count <= 0 && m_nPage > 1){
								m_nPage--;
								updateType = UpdateType.Delete;
								RequestSynchWallet();
								return;
							}
							int i = 0;
							for (; i < list.Count; i++)
							{
								pageUnits[i].Activity(list[i]);
							}
							
							//全部clear，防止产生遗落物品的情况
							for (int j = i; j < pageUnits.Length; j ++)
								pageUnits[j].Clear();
						}
						else
						{
							for (int i = 0; i < pageUnits.Length; i++)
							{
								pageUnits[i].Activity(list[i]);
							}
						}
						UICamera.currentScheme = UICamera.ControlScheme.Controller;
						UICamera.selectedObject = firstItem;
					}
				}
			}
			
			// Runs for every reply except the early return above, so the counter and arrows track
			// m_nPage and totalPages.
			ShowPage();
		}
		
		public override void OnKeyBackThis()
		{
			base.OnKeyBackThis();
            // Back from the backpack returns to the main menu, while from the depot it only closes
            // this UI. The holo map object is shown again for every wallet type.
            if (m_type == (int)ZSWalletType.EZSWT_Backpack)
				Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, GarviTor.UI.UIType.UIT_MainMenuCtrl, null, null);
            else if (m_type == (int)ZSWalletType.EZSWT_Depot)
				Game.Instance().UIManager.Controller.CloseUI(UIType);
            HoloMapControllerV2.ShowObj();
		}
		
        /// <summary>
        /// The menu key runs the base back handling but closes only the backpack UI, so other
        /// wallet types stay open.
        /// </summary>
        public override void OnKeyMenuThis() {
            base.OnKeyBackThis();
            if (m_type == (int)ZSWalletType.EZSWT_Backpack)
            {
                Game.Instance().UIManager.Controller.CloseUI(UIType);
                HoloMapControllerV2.ShowObj();
            }
        }

	}
}
