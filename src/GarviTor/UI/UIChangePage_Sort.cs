/*
 * Page-turn button for the leaderboard category list: forwards next presses with the slot index to
 * friendList, and previous presses after logging this object's transform.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.UI.Event;
using GarviTor.Manager;

namespace GarviTor.UI
{
	/// <summary>
	/// 换页按钮//!!!!!排行榜
	/// </summary>
	public class UIChangePage_Sort : UIChangePage
	{
		public UISortList friendList;

		/// <summary>
		/// 处理下一页按钮按下去消息
		/// </summary>
		protected override void NextPage(int index)
		{
			friendList.NextPage (index);
		}
		/// <summary>
		/// 处理上一页按钮按下去消息
		/// </summary>
		protected override void PreviousPage()
		{
		    Debug.Log(this.transform);
			friendList.PreviousPage ();
		}

	}
}
