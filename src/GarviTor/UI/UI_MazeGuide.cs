/*
 * Shows a one-time maze guide that closes when this UI is active and the player presses an arrow
 * key or releases OK. It subscribes to the input events in Start and unsubscribes in OnDestroy.
 */
using UnityEngine;

using GarviTor.Common;
using GarviTor.Net;
using GarviTor.Manager;

namespace GarviTor.UI
{
	/// <summary>
	/// UI_MazeGuide,迷宫开始时指导玩家
	/// 
	/// </summary>
	public class UI_MazeGuide : UIBase {

		void Start()
		{
			// Each handler is removed before it is added, so it is subscribed only once even if
			// Start runs again.
			Game.Instance().InputManager.EvnOnGameKeyRelease -= HandleEvnOnGameKeyRelease;
			Game.Instance().InputManager.EvnOnGameKeyRelease += HandleEvnOnGameKeyRelease;
			Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
			Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;
		}
		
		void OnDestroy()
		{
			Game.Instance().InputManager.EvnOnGameKeyRelease -= HandleEvnOnGameKeyRelease;
			Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
		}
		
		public override void OnKeyBackThis() {
			base.OnKeyBackThis();
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		}
		
		public override void OnKeyMenuThis() {
			base.OnKeyMenuThis();
			Game.Instance().UIManager.Controller.CloseUI(UIType);	
		}

		
		/// <summary>
		/// Only releasing OK closes the guide; all other released keys are ignored.
		/// </summary>
		void HandleEvnOnGameKeyRelease (InputManager.GameKey key)
		{
			if(usingThis)
			{
				switch(key)
				{
				case InputManager.GameKey.GK_Ok:
					Game.Instance().UIManager.Controller.CloseUI(UIType);	
					break;
				default:
					break;
				}
			}
		}
		
		/// <summary>
		/// Pressing any arrow key closes the guide, so the first move in the maze dismisses it.
		/// </summary>
		void HandleEvnOnGameKeyPressed (InputManager.GameKey key)
		{
			if(usingThis)
			{
				switch(key)
				{
				case InputManager.GameKey.GK_ArrowUp:
				case InputManager.GameKey.GK_ArrowDown:
				case InputManager.GameKey.GK_ArrowLeft:
				case InputManager.GameKey.GK_ArrowRight:
					Game.Instance().UIManager.Controller.CloseUI(UIType);	
					break;
				default:
					break;
				}
			}
		}

	}
}
