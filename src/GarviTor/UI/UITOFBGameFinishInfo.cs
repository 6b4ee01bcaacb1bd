/*
 * One settlement row. Clear hides the row and both camp icons; Activity shows the player's name
 * and score, colours them by camp and shows that camp's icon.
 */
using UnityEngine;
using GarviTor.UI;
using GarviTor.UI.Event;
using GarviTor.Manager;
using GarviTor.Common;

namespace GarviTor.UI
{
	/// <summary>
	/// 结算项
	/// </summary>
	public class UITOFBGameFinishInfo : MonoBehaviour
	{
		//收集物体
		public GameObject contains;
		//是否激活
		public bool isActivity;
		public UILabel Name;
		public UILabel Score;
		public UISprite Red;
		public UISprite Blue;
		public Color colorRed;
		public Color colorBlue;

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
			Red.gameObject.SetActive (false);
			Blue.gameObject.SetActive (false);
		}

		public void Activity(TofbPlayerInfo ID)
		{
			isActivity = true;
			contains.SetActive (true);

			Name.text = ID.strPlayerName;
			Score.text = string.Empty + ID.uScore;

			// Camp 0 uses the red colours and red icon, swapped for the boss icon when the
			// activity mode is 1; camp 1 uses blue. Any other camp keeps the colours and icons the
			// row already had.
			if (ID.uCampID == 0) {
				//红方
				Name.color = colorRed;
				Score.color = colorRed;
				if (Game.Instance ().UnitManager.TearOfFamousBrandLogic.ActivityMode == 1) {
					Red.spriteName = UI_TOFBStatus.STATUS_BOARD_PLAYER_ICON_BOSS;
				} else {
					Red.spriteName = UI_TOFBStatus.STATUS_BOARD_PLAYER_ICON_RED;
				}
				Red.gameObject.SetActive (true);
				Blue.gameObject.SetActive (false);
			} else if (ID.uCampID == 1) {
				//蓝方
				Name.color = colorBlue;
				Score.color = colorBlue;
				// The blue icon keeps its sprite; it is only switched on.
				Blue.gameObject.SetActive (true);
				Red.gameObject.SetActive (false);
			}
		}
	}

}
