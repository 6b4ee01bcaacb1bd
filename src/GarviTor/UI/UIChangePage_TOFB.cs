/*
 * Page-turn button for the match result list; the slot index given to NextPage is dropped because
 * the result list's NextPage takes no argument.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.UI.Event;
using GarviTor.Manager;

namespace GarviTor.UI
{
	/// <summary>
	/// 换页按钮//比赛结果
	/// </summary>
	public class UIChangePage_TOFB : UIChangePage
	{
		public UITOFBGameResult friendList;

		/// <summary>
		/// 处理下一页按钮按下去消息
		/// </summary>
		protected override void NextPage(int index)
		{
			friendList.NextPage ();
		}
		/// <summary>
		/// 处理上一页按钮按下去消息
		/// </summary>
		protected override void PreviousPage()
		{
			friendList.PreviousPage ();
		}

	}
}
