/*
 * Shows the leaderboard categories from SortManager.listSort a page at a time. Init reads the
 * list, collects slots once, fills page 1 and updates the indicator; it runs on every OnEnable and
 * again in ResetUI before the root is hidden. NextPage and PreviousPage refill the same slots from
 * the list, and back returns to the main menu while menu only closes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using GarviTor.UI;
using GarviTor.UI.Event;
using GarviTor.Manager;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.UI
{
	/// <summary>
	/// 排行榜分类列表的显示
	/// </summary>
	public class UISortList : UIBase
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
		/// <summary>
		/// //每一页可以显示的对象个数
		/// </summary>
		protected UISortInfo[] pageUnits;

		//总页数
		protected int totalPages;
		//当前页
		protected int page;
		/// <summary>
		/// 数据集合
		/// </summary>
		protected List<SortDataListDefine> friendList;

		/// <summary>
		/// 读取信息参考结构体写写
		/// </summary>
		private void Init(){
			// The manager's list is read on every Init, so changes to it appear the next time the
			// screen is enabled.
			friendList=Game.Instance().SortManager.listSort;
			countOfList = friendList.Count;
			
			// Slots are collected once; SetIndex writes each slot's position into its page-turn
			// buttons, which pass it back as NextPage's index.
			if (pageUnits == null) {
				pageUnits = new UISortInfo[grid.transform.childCount];
				for (int i = 0; i < grid.transform.childCount; i++)
				{
					//将可以显示的预设放到持有的数组里
					pageUnits [i] = grid.transform.GetChild (i).GetComponent<UISortInfo> ();
					pageUnits [i].SetIndex (i);
					pageUnits [i].Clear ();
				}
			}
			
			// Ceiling division: 7 categories over 4 slots gives 6/4+1 = 2 pages; an empty list
			// still gives 1 page. Requires grid to have at least one child.
			totalPages = (countOfList - 1) / pageUnits.Length + 1;
			//每页可以显示的个数
			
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
			page = 1;//从第一页开始在
			ShowPage ();

		}

		/// <summary>
		/// Start this instance.
		/// </summary>
		protected virtual void Start()
		{

		}

		/// <summary>
		/// Start runs before Init because Start is virtual and may be overridden with setup code.
		/// </summary>
		protected void OnEnable(){
			Start ();
			Init ();
		}

		/// <summary>
		/// 展示第page页
		/// </summary>
		protected void ShowPage()
		{
			showPage.text = "(" + page + "/" + totalPages + ")";

			// Arrows are made transparent with alpha 0 rather than deactivated; on a single page
			// both are hidden.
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
		public bool NextPage(int index)
		{
			if (page >= totalPages)
			{
				return false;
			}

			page++;
			// Last page may be partial: 7 categories over 4 slots, page 2 fills slots 0 to 2 with
			// entries 4 to 6, clears slot 3, and id becomes 2.
			if (page == totalPages)
			{
				int num = 0;
				for (int i = (page - 1) * pageUnits.Length; i < countOfList; i++)
				{
					
					pageUnits[num].Activity(friendList[i]);
					num++;
				}
				
				int id = num - 1;
				for (int i = num; i < pageUnits.Length; i++)
				{
					
					pageUnits[i].Clear();
				}

				//只有在这个物体不是激活状态才需要重新设置指定对象
				if (pageUnits[index].contains.activeInHierarchy == false)
				{
					if (id >= 0)
					{
						StartCoroutine(SelectObject(pageUnits[id].selectObj));
					}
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
			int num1 = 0;
			// The page reached going back is full, so every slot is refilled and Activity
			// reactivates slots the last page cleared.
			for (int i = (page - 1) * pageUnits.Length; i < pageUnits.Length * page; i++)
			{
				
				pageUnits[num1].Activity(friendList[i]);
				num1++;
			}
			
			ShowPage();
			return true;
		}

		/// <summary>
		/// 高亮翻页后的第一个物体
		/// </summary>
		/// <param name="Obj"></param>
		/// <returns></returns>
		protected IEnumerator SelectObject(GameObject Obj)
		{
			while (Obj != null && UICamera.selectedObject != Obj)
			{
				UICamera.currentScheme = UICamera.ControlScheme.Controller;
				UICamera.selectedObject = Obj;
				yield return new WaitForFixedUpdate();
			}
		}


		/// <summary>
		/// 消息处理对应ui初始化之前调用
		/// </summary>
		/// <param name="parameter"></param>
		public override void OpenUI(UIParameterBase parameter)
		{
			// Only shows the root; the content comes from Init, run when the component is enabled.
			uiRoot.SetActive(true);

		}

		/// <summary>
		/// 消息处理对应ui关闭之前调用
		/// </summary>
		public override void ResetUI()
		{
			// Reloads page 1 from the manager's list before hiding.
			Init();
			uiRoot.SetActive(false);
		}
		/// <summary>
		/// 消息处理对应ui界面之后调用
		/// </summary>
		public override void OnKeyBackThis()
		{
			base.OnKeyBackThis();
			// Back closes this screen and opens the main menu.
			Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType, UIType.UIT_MainMenuCtrl);
		}

		/// <summary>
		/// 消息处理对应ui界面之后调用
		/// </summary>
		public override void OnKeyMenuThis()
		{
			base.OnKeyMenuThis();
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		
		}
	}

}
