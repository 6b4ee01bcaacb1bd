/*
 * Shown when a film ends; every frame it rewrites a countdown from the moment it opened. After
 * just over ten seconds it closes itself and enters the main square scene, and button 1 makes the
 * same scene change at once.
 */
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
	public class UI_CinemaExit : UIBase 
	{
		public UILabel m_labelText;
		float m_fTime;
		
		public override void OpenUI (UIParameterBase parameter)
		{
			base.OpenUI (parameter);
			
			// Real time since startup is the countdown origin, so timeScale has no effect on it.
			m_fTime = Time.realtimeSinceStartup;
		}
		
		private void Update()
		{
			// Example: 3.4 seconds after opening, the cast gives 3 and the text shows 7 seconds
			// left.
			m_labelText.text = "亲！电影已经播放完毕，\n"+(10-(int)(Time.realtimeSinceStartup-m_fTime))+"秒后自动离开影院，么么哒~";
			if(Time.realtimeSinceStartup-m_fTime > 10.01f)
			{
				// Closing (the prefab destroys it) ends the countdown, so the scene is asked for once.
				Game.Instance().UIController.CloseUI(UIType);
				Game.Instance().GameSceneManager.EnterScene(GameSceneType.SquareMainCity,false);
			}
		}
		
		public override void Envent( UIEventIndex idx )
		{
			base.Envent(idx);
			if(!usingThis)
				return ;
				
			if(idx == UIEventIndex.UIEI_ButtonClicked_1)
			{
				// The button enters the scene without closing this panel first.
				Game.Instance().GameSceneManager.EnterScene(GameSceneType.SquareMainCity,false);
			}
		}
	}
}
