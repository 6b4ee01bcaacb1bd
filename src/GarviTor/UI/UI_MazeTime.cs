/*
 * Shows the maze timer as a mm:ss label. The menu key opens the main menu and the back key opens
 * the pause screen.
 */
using UnityEngine;

using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.UI
{
	/// <summary>
	/// UI_MazeTime
	/// 
	/// </summary>
	public class UI_MazeTime : UIBase {
		public UILabel m_labelTime;
		
		public void ShowTime(float fTime)
		{
			// Builds four digits from whole seconds; for example, 754 s gives 1, 2, 3 and 4, shown
			// as 12:34. Minutes above 99 keep only their last two digits.
			m_labelTime.text = string.Empty + (int)((int)fTime/600)%10 + 
											(int)((int)fTime/60)%10 + 
											":" + 
											(int)((int)fTime%60/10)%10 + 
											(int)((int)fTime%10);
		}
		
		public override void OpenUI(UIParameterBase parameter) {
			uiRoot.SetActive(true);
		}

		public override void ResetUI() {
			uiRoot.SetActive(false);
		}
		
		public override void OnKeyMenuThis() {
			base.OnKeyMenuThis();
			Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_MainMenuCtrl, null, null);
		}
		
		public override void OnKeyBackThis() {
			base.OnKeyBackThis();
			Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_CanivalGame_Pause, null, null);
		}
	}
}
