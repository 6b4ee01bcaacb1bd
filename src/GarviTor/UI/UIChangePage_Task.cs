/*
 * Page-turn button for the task list: forwards next presses with the slot index, and previous
 * presses, to pageCtrl; when no list is assigned the presses are ignored.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.UI.Event;

namespace GarviTor.UI
{
	/// <summary>
	/// 换页按钮//任务
	/// </summary>
	public class UIChangePage_Task : UIChangePage
	{
		//任务列表
		public UITaskList pageCtrl;

		/// <summary>
		/// 处理下一页按钮按下去消息
		/// </summary>
		protected override void NextPage(int index)
		{
			if (pageCtrl != null)
			{
				pageCtrl.NextPage (index);
			}
		}
		/// <summary>
		/// 处理上一页按钮按下去消息
		/// </summary>
		protected override void PreviousPage()
		{
			if (pageCtrl != null)
			{
				pageCtrl.PreviousPage ();
			}
		}

	}
}
