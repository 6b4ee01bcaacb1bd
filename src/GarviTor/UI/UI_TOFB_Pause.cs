/*
 * Pause panel. While it is active, button 1 closes it and button 2 enters the SquareCliff scene.
 * The back key and the menu key also close it.
 */
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
	public class UI_TOFB_Pause : UIBase
	{

		/// <summary>
		/// 接受事件
		/// </summary>
		/// <param name="idx"></param>
		public override void Envent(UIEventIndex idx)
		{
			// Clicks are ignored unless usingThis is set.
			if (usingThis)
			{
				if (idx == UIEventIndex.UIEI_ButtonClicked_1)
				{
					Game.Instance().UIManager.Controller.CloseUI(UIType);
				}
				else if (idx == UIEventIndex.UIEI_ButtonClicked_2)
				{
					// The panel is not closed through the controller before the scene change.
					Game.Instance().GameSceneManager.EnterScene(GameSceneType.SquareCliff, false);
				}
			}
		}

		// 返回键
		public override void OnKeyBackThis()
		{
			base.OnKeyBackThis();
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		}

		public override void OnKeyMenuThis()
		{
			base.OnKeyMenuThis();	
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		}
	}
}
