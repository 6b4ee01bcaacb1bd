/*
 * Options panel that reads the current sound volume, music volume, camera type and Wi-Fi download
 * setting into sprites. Its buttons write changes back to PlayerSettingManager and redraw the
 * sprites from the value the manager then holds. A download-pending label is refreshed every
 * waitSecond seconds, taken from buildall download info 1.
 */
using UnityEngine;

using GarviTor.Common;
using GarviTor.Manager;

namespace GarviTor.UI
{
	/// <summary>
	/// UI_Options,set and then Save to PlayerSettingManager's static data.
	/// </summary>
	public class UI_Options : UIBase
	{
		public UISprite		m_spriteSoundVolum;
		public UISprite		m_spriteMusicVolum;
		public UISprite 	m_spriteMJ2;
		public UISprite 	m_spriteMJ3;
		public UISprite 	m_spriteDownloadWithWifi;
		public GameObject	labelDownload;

		// DownloadingState
		private float		fLastTime = 0;
		/// <summary>
		/// Interval between refreshes of the download label; Start replaces this default with the
		/// table value.
		/// </summary>
		private float		fWaitSeconds = 3;	

		void Start()
		{		
			m_spriteSoundVolum.fillAmount = Game.Instance().PlayerSettingManager.SoundVolume;
			m_spriteMusicVolum.fillAmount = Game.Instance().PlayerSettingManager.MusicVolume;
			// Any camera type other than VelneLor2 shows the second headset option as selected.
			if(Game.Instance().PlayerSettingManager.CameraType == GarviTor.Common.CameraType.VelneLor2 ) {
				m_spriteMJ2.alpha = 1.0f;
				m_spriteMJ3.alpha = 0.0f;
			}
			else {
				m_spriteMJ2.alpha = 0.0f;
				m_spriteMJ3.alpha = 1.0f;
			}
			
			if(Game.Instance().PlayerSettingManager.AutoDownloadWithWifi) {
				m_spriteDownloadWithWifi.alpha = 1.0f;
			}
			else {
				m_spriteDownloadWithWifi.alpha = 0.0f;
			}
			
			// DownloadingState
			BuildAllTable.DownloadInfo downloadInfo = Game.Instance().TableManager.getBuildAllTable.GetDownloadInfo(1);
			// Start cannot continue without download info 1, so a missing entry throws instead of
			// falling back to the default interval.
			if(downloadInfo == null)
				throw new System.Exception("check buildall.xml for valid");
			fWaitSeconds = downloadInfo.waitSecond;
			
			// The first refresh happens now, and Update refreshes again after fWaitSeconds have
			// passed.
			fLastTime = Time.time;
			RefreshUI();
		}

		/// <summary>
		/// Polls on game time, so pausing time scale also delays the label refresh.
		/// </summary>
		void Update() {
			float curTime	= Time.time;
			if(curTime < fLastTime + fWaitSeconds) {
				return;
			}
			fLastTime		= Time.time;
				
			RefreshUI();
		}
		
		public override void Envent(UIEventIndex idx) {
			if(!usingThis) return;
			
			base.Envent(idx);
			// Each button moves the volume by 0.1, and the fill is read back from the manager, so
			// it shows whatever value the manager ends up holding.
			if(idx == UIEventIndex.UIEI_ButtonClicked_1) {
				Game.Instance().PlayerSettingManager.SoundVolume -= 0.1f;
				m_spriteSoundVolum.fillAmount = Game.Instance().PlayerSettingManager.SoundVolume;
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_2) {
				Game.Instance().PlayerSettingManager.SoundVolume += 0.1f;
				m_spriteSoundVolum.fillAmount = Game.Instance().PlayerSettingManager.SoundVolume;
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_3) {
				Game.Instance().PlayerSettingManager.MusicVolume -= 0.1f;
				m_spriteMusicVolum.fillAmount = Game.Instance().PlayerSettingManager.MusicVolume;
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_4) {
				Game.Instance().PlayerSettingManager.MusicVolume += 0.1f;
				m_spriteMusicVolum.fillAmount = Game.Instance().PlayerSettingManager.MusicVolume;
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_5) {
				Game.Instance().PlayerSettingManager.CameraType = GarviTor.Common.CameraType.VelneLor2;
				m_spriteMJ2.alpha = 1.0f;
				m_spriteMJ3.alpha = 0.0f;
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_6) {
				Game.Instance().PlayerSettingManager.CameraType = GarviTor.Common.CameraType.VelneLor3;
				m_spriteMJ2.alpha = 0.0f;
				m_spriteMJ3.alpha = 1.0f;
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_7) {
				Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_DownloadOptions, null, null);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_8) {
				// Flips the stored flag and then shows its new state through the sprite's alpha.
				Game.Instance().PlayerSettingManager.AutoDownloadWithWifi = !Game.Instance().PlayerSettingManager.AutoDownloadWithWifi;
				if(Game.Instance().PlayerSettingManager.AutoDownloadWithWifi) {
					m_spriteDownloadWithWifi.alpha = 1.0f;
				}
				else {
					m_spriteDownloadWithWifi.alpha = 0.0f;
				}
			}
		}
		
		public override void OnKeyBackThis() {
			base.OnKeyBackThis();
			Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_MainMenuCtrl, null, null);
		}
		
		public override void OnKeyMenuThis() {
			base.OnKeyMenuThis();
			Game.Instance().UIController.CloseUI(UIType);
		}

		/// <summary>
		/// Shows the download label while the update manager reports that the download is not yet
		/// complete.
		/// </summary>
		void RefreshUI()
		{
			if(!Game.Instance().UpdateManager.IsDownloadComplete())
			{
				labelDownload.SetActive(true);
			}
			else
			{
				labelDownload.SetActive(false);
			}
		}
	}
}
