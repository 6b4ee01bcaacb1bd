/*
 * Message box for cinema Wi-Fi: button 1 requests movie info and then closes the box, while button
 * 2 and the back key only close it.
 */
using UnityEngine;

using GarviTor.Common;

namespace GarviTor.UI {
	/// <summary>
	/// UI_MessageBox_CinemaWiFi, CinemaWiFi用的MessageBox
	/// 
	/// </summary>
	/// 
	public class UI_MessageBox_CinemaWiFi : UIBase {
		public override void OnKeyBackThis() {
			base.OnKeyBackThis();
			Game.Instance().UIController.CloseUI(UIType);
		}
		
		public override void Envent(UIEventIndex idx) {
			base.Envent(idx);
			if(idx == UIEventIndex.UIEI_ButtonClicked_1) {
				Game.Instance().UnitManager.CinemaManage.GetMovieInfo();
				Game.Instance().UIController.CloseUI(UIType);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_2) {
				Game.Instance().UIController.CloseUI(UIType);
			}
		}
	}
}
