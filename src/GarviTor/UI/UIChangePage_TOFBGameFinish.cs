/*
 * Page-turn button for the settlement list: forwards next and previous presses to friendList,
 * dropping the slot index since that list pages without one.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.UI.Event;
using GarviTor.Manager;

namespace GarviTor.UI
{
	/// <summary>
	/// 换页按钮//结算界面
	/// </summary>
	public class UIChangePage_TOFBGameFinish : UIChangePage
	{
		public UITOFBGameFiishResult friendList;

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
