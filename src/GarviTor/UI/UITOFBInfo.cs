/*
 * One match result row: Start defaults contains to the first child, Clear hides the row, and
 * Activity shows it with the player's name, uScore and uTeared as text.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.Common;

namespace GarviTor.UI
{
	/// <summary>
	/// 比赛结果项
	/// </summary>
	public class UITOFBInfo : MonoBehaviour
	{
		//收集物体
		public GameObject contains;
		//是否激活
		public bool isActivity;
		public UILabel Name;
		public UILabel Score;
		public UILabel Score2;

		private TofbPlayerInfo friendInfo;

		protected void Start()
		{
			if (contains == null) {
				contains = transform.GetChild (0).gameObject;
			}
		}

		/// <summary>
		/// 清除方法
		/// </summary>
		public void Clear()
		{
			contains.SetActive (false);
			isActivity = false;
		}

		public void Activity(TofbPlayerInfo ID)
		{
			isActivity = true;
			contains.SetActive (true);

			Name.text = ID.strPlayerName;
			Score.text = string.Empty + ID.uScore;
			Score2.text = string.Empty + ID.uTeared;
		}
	}

}
