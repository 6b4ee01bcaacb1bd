/*
 * Sends the menu key to the UI named by MenuUIType and the back key to BackUItype, each after base
 * handling; both are public, so each instance can set its own targets.
 */
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
	public class UI_GameStatus : UIBase
	{
		public UIType MenuUIType = UIType.UIT_MainMenuCtrl;
		public UIType BackUItype = UIType.UIT_MessageBoxCtrl3D_3;
		#region
		public override void OnKeyMenuThis ()
		{
			base.OnKeyMenuThis ();
			Game.Instance().UIManager.Controller.OpenUI(MenuUIType);
		}
		#endregion

		public override void OnKeyBackThis ()
		{
			base.OnKeyBackThis ();
			Game.Instance ().UIManager.Controller.OpenUI (BackUItype);
		}
	}
}
