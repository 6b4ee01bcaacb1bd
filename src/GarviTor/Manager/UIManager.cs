/*
 * Routes menu and back key presses, and indexed UI events, to the UIController on the object
 * tagged Game.GAME_CONTROLLER_TAG_NAME. When a UI is open, the key is passed to it. Otherwise a
 * handler set through SetKeyMenuFunc or SetKeyBackFunc runs, or the controller opens the main menu
 * or a message box with Game.Instance().OnQuit as its callback.
 */
using UnityEngine;
using System.Collections;

using GarviTor.UI;
using GarviTor.UI.Common;

namespace GarviTor.Manager
{
	public sealed class UIManager
    {
		public UIController Controller {
			get{
				// Searches by tag on every access and returns null when no tagged object exists.
				// The component is fetched only while the cached reference is null.
				if(GameObject.FindGameObjectWithTag(Game.GAME_CONTROLLER_TAG_NAME) != null){
					if(controller == null)
						controller = GameObject.FindGameObjectWithTag(Game.GAME_CONTROLLER_TAG_NAME).GetComponent<UIController>();
					return controller;
				}
				return null;
			}
		}
		
		public delegate void OnKeyMenu();
		public delegate void OnKeyBack();
		public event OnKeyMenu EvnKeyMenu;
		event OnKeyBack EvnKeyBack;
		
		private UIController controller;
		
		private Hashtable uiData = new Hashtable();
		public Hashtable UITables{
			get{
				return uiData;
			}
		}
		
		public UIManager()
		{
		}
		
		public void OnEvent(UIType type,UIEventIndex evnIdx)
        {
			UIBase mWin = uiData[ type] as UIBase;
			if(mWin != null){
				mWin.Envent(evnIdx);
			}
		}

		public void SetKeyMenuFunc( OnKeyMenu Evn)
        {
			// Assignment replaces any earlier handler rather than adding to it.
			EvnKeyMenu = Evn;
		}
		
		public void OnKeyMenuFunc()
        {
			if(this.Controller != null){
				if(this.Controller.CurrentUI == null){
					if(EvnKeyMenu != null){
						EvnKeyMenu();
					}else{
						this.Controller.OpenUI(UIType.UIT_MainMenuCtrl,null,null);
					}
				}else{
					this.Controller.CurrentUI.OnKeyMenuThis();
				}
			}
		}
		
		public void SetKeyBackFunc( OnKeyBack Evn)
        {
			EvnKeyBack = Evn;
		}
		
		public void OnKeyBackFunc()
        {
			if(this.Controller != null){
				if(this.Controller.CurrentUI == null){
					if(EvnKeyBack != null){
						EvnKeyBack();
					}else{
						this.Controller.OpenUI(UIType.UIT_MessageBoxCtrl3D_3,new UI_MessageBos_Parameter("现在退出游戏么？",
									"okcancel",Game.Instance().OnQuit,null,0,0,false),null);
					}
				}else{
					this.Controller.CurrentUI.OnKeyBackThis();
				}
			}
		}
	}
}
