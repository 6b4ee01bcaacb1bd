/*
 * In-cinema control bar that closes itself three seconds after opening. Only arrow-key volume
 * changes restart that timer; button clicks do not. Buttons open the pause, camera reset, seat
 * picker and invite panels, toggle a volume slider, pause or resume the video player, and toggle
 * chat silencing. The invite and seat buttons act only while the cinema manager allows
 * invitations. Arrow keys change the saved cinema volume in steps of 0.1, but only while the
 * slider is shown. The key handler is subscribed in Start and removed in OnDestroy, so it lives as
 * long as the object, not just while the bar is open.
 */
using System.Collections;
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
	public class UI_CnemaCtrl : UIBase 
	{
		public GameObject m_gVolume;
		
		public UISprite m_spriteVolume;
		public UIActivityOnHoving m_VolumeTip;
		public UILabel m_lableTipPlay;
		
		public UISprite m_spritePlay;
		public UISprite m_spriteSinence;
		public UILabel m_labelSilence;
		
		public UISprite m_spriteInviteButton;
		public UISprite m_spritePlayButton;
		
		/// <summary>
		/// True while the volume slider is shown; HandleEvnOnGameKeyPressed ignores arrow keys when
		/// it is false.
		/// </summary>
		bool m_bSetVolume;
		
		void Start()
		{
			// The key event fires even while the bar is closed, which is why the handler checks
			// usingThis first.
			Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;
			m_bSetVolume = false;
			m_gVolume.SetActive(false);
			// The slider's fill is the stored volume value itself, with no scaling.
			m_spriteVolume.fillAmount = Game.Instance().PlayerSettingManager.CinemaVolume;
			
			// A dimmed icon (alpha 0.3) marks chat as silenced, and the label names the opposite
			// action.
			if(Game.Instance().PlayerSettingManager.CinemaSilence)
			{
				m_spriteSinence.alpha = 0.3f;
				m_labelSilence.text = "开启聊天";
			}
			else
			{
				m_spriteSinence.alpha = 1.0f;
				m_labelSilence.text = "屏蔽聊天";
			}
		}

		void OnEnable()
		{

		}
		
		void OnDestroy()
		{
			Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
		}
		
		public override void ResetUI ()
		{
			// Stopping coroutines here cancels a pending Disappear, so a reset bar does not close
			// itself later.
			StopAllCoroutines();
			base.ResetUI ();
		}

		public override void OpenUI(UIParameterBase parameter)
		{
			base.OpenUI(parameter);
			// Dimming is only visual; buttons 6 and 7 check the same flag again before acting.
			if(Game.Instance().UnitManager.CinemaManage.m_bInvitebuttonEnable)
			{
				m_spriteInviteButton.alpha = 1.0f;
			}
			else
			{
				m_spriteInviteButton.alpha = 0.3f;
			}
			
			// States other than Playing and Waiting leave the play button's alpha as it was.
			if(Game.Instance().UnitManager.CinemaManage.CinemaState ==  CinemaState.Playing)
			{
				m_spritePlayButton.alpha = 1.0f;
			}
			else if(Game.Instance().UnitManager.CinemaManage.CinemaState ==  CinemaState.Waiting)
			{
				m_spritePlayButton.alpha = 0.3f;
			}
			
			// Each opening starts a fresh three-second auto-close.
			StartDisappear();
		}
		
		public override void OnKeyBackThis ()
		{
			base.OnKeyBackThis ();
			Game.Instance().UIController.CloseUI(UIType);
		}
		
		public override void OnKeyMenuThis ()
		{
			base.OnKeyMenuThis ();
			Game.Instance().UIController.CloseThisOpenNextUI(UIType,UIType.UIT_MainMenuCtrl,null,null);
		}
		
		public override void Envent( UIEventIndex idx )
		{
			base.Envent( idx );
			if(idx == UIEventIndex.UIEI_ButtonClicked_1)
			{
				Game.Instance().UIController.CloseThisOpenNextUI(UIType,UIType.UIT_CinemaPause,null,null);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_2)
			{
				// While the slider is open, the hover tip is disabled and its target hidden;
				// closing the slider reverses both.
				m_bSetVolume = !m_bSetVolume;
				
				m_gVolume.SetActive(m_bSetVolume);
				m_VolumeTip.m_bEnable = !m_bSetVolume;
				m_VolumeTip.target.SetActive(!m_bSetVolume);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_3)
			{
				// Pause and resume work only in the Playing state, through the MediaPlayerCtrl on
				// the object tagged as the scene controller.
				if(Game.Instance().UnitManager.CinemaManage.CinemaState == GarviTor.Manager.CinemaState.Playing )
				{
					if(GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME))
					{
						MediaPlayerCtrl player = GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<MediaPlayerCtrl>();
						if( player )
						{
							// The m_bTextureRefresh flag is toggled here. When it becomes true,
							// playback resumes at the saved volume and the label offers pause;
							// when false, the volume is set to 0 and the label offers play.
							player.m_bTextureRefresh = !player.m_bTextureRefresh;
							if(player.m_bTextureRefresh)
							{
								m_lableTipPlay.text = "暂停";
								player.SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);
								m_spritePlay.spriteName = "UI_DianYingYuan_TuBiao_009";
							}
							else
							{
								m_lableTipPlay.text = "播放";
								player.SetVolume(0);
								m_spritePlay.spriteName = "UI_DianYingYuan_TuBiao_001";
							}
						}
					}
				}
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_4)
			{
				Game.Instance().UIController.CloseThisOpenNextUI(UIType,UIType.UIT_ResetCamera,null,null);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_5)
			{
				// The silence setting is flipped in the player settings, then shown the same way
				// Start shows it.
				Game.Instance().PlayerSettingManager.CinemaSilence = !Game.Instance().PlayerSettingManager.CinemaSilence;
				if(Game.Instance().PlayerSettingManager.CinemaSilence)
				{
					m_spriteSinence.alpha = 0.3f;
					m_labelSilence.text = "开启聊天";
				}
				else
				{
					m_spriteSinence.alpha = 1.0f;
					m_labelSilence.text = "屏蔽聊天";				
				}
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_6)
			{
				// Without the invite flag, the click does nothing and the bar stays open.
				if(Game.Instance().UnitManager.CinemaManage.m_bInvitebuttonEnable)
				{
					Game.Instance().UIController.CloseThisOpenNextUI(this.UIType, UIType.UIT_Cinema_SelectPlayer, null, null);
				}
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_7)
			{
				if(Game.Instance().UnitManager.CinemaManage.m_bInvitebuttonEnable)
				{
					Game.Instance().UIController.CloseThisOpenNextUI(UIType, UIType.UIT_CinemaSelectSite, null, null);
				}
			}
		}
				
		private void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
		{
			// Both guards must pass: the bar in use and the volume slider open.
			if(!usingThis)
				return;
				
			if(!m_bSetVolume)
				return;
				
			if(key==InputManager.GameKey.GK_ArrowLeft)
			{
				if(GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME)&&GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<MediaPlayerCtrl>())
				{
					// Example: a volume of 0.5 becomes 0.4. The player volume is updated only
					// while playing, so a paused film stays muted and picks up the new value on
					// resume.
					Game.Instance().PlayerSettingManager.CinemaVolume -= 0.1f;
					m_spriteVolume.fillAmount = Game.Instance().PlayerSettingManager.CinemaVolume;
					
					if(GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<MediaPlayerCtrl>().m_bTextureRefresh)
					{
						GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<MediaPlayerCtrl>().SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);
					}
					
					// Restarting the auto-close means the bar disappears three seconds after the
					// last arrow press.
					StopAllCoroutines();
					StartDisappear();
				}
			}
			else if(key==InputManager.GameKey.GK_ArrowRight)
			{
				if(GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME)&&GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<MediaPlayerCtrl>())
				{
					// Same as the left arrow with +0.1; the stored value is not clamped in this
					// method.
					Game.Instance().PlayerSettingManager.CinemaVolume += 0.1f;
					m_spriteVolume.fillAmount = Game.Instance().PlayerSettingManager.CinemaVolume;
					
					if(GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<MediaPlayerCtrl>().m_bTextureRefresh)
					{
						GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<MediaPlayerCtrl>().SetVolume(Game.Instance().PlayerSettingManager.CinemaVolume);
					}
					
					StopAllCoroutines();
					StartDisappear();
				}
			}
		}
		
		public void StartDisappear()
		{
			StartCoroutine(Disappear());
		}
		
		/// <summary>
		/// WaitForSeconds uses scaled game time, unlike the real-time countdowns in the invitation
		/// panels.
		/// </summary>
		IEnumerator Disappear()
		{
			yield return new WaitForSeconds(3.0f);
			Game.Instance().UIController.CloseUI(UIType);
		}

		public void RevertUI()
		{
			// Stopping coroutines cancels the pending auto-close and leaves the bar open.
			StopAllCoroutines();
		}
	}
}
