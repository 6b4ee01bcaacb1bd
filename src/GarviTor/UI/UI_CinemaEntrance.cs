/*
 * Fills the cinema entry card from a MovieInfo, and blanks it with a "no film" message when the ID
 * is 0. If the start time has passed, a coroutine rewrites the elapsed play time every frame;
 * otherwise the formatted start time is shown. The poster is read from a local file whose path
 * comes from the image manager; if that file is absent it is downloaded, and the texture arrives
 * through EvnDownLoadTexture. That event is filtered by strImage so only the current film's poster
 * is applied. Button 1 enters the cinema and closes the card.
 */
using System;
using System.IO;
using System.Collections;
using UnityEngine;
using GarviTor.Manager;
using GarviTor.Unit;
using GarviTor.Common;


namespace GarviTor.UI
{
	public class UI_CinemaEntrance : UIBase 
	{
		public UILabel m_labelName;
		public UILabel m_label1;
		public UILabel m_label2;
		public UILabel m_label3;
		public UILabel m_label4;
		public UILabel m_labelDescribe;
		public UILabel m_labelScore;
		public UILabel m_labelPrice;
		public UILabel m_labelStartTime;
		public GameObject m_gButton;
		public GameObject m_gDescribeText;
		public Texture2D m_textureDaultTexture;
		public UITexture m_texturePic;
		public GameObject m_gButton1;
		public GameObject m_gButton2;
		
		/// <summary>
		/// Local image path of the poster currently wanted; DealDownHeadTexture ignores downloads
		/// whose name differs.
		/// </summary>
		private string strImage;
		
		public override void OpenUI (UIParameterBase parameter)
		{
			// Stops any MovieTimer left from an earlier opening, so two timers never write the
			// start-time label at once.
			StopAllCoroutines();
			UI_CinemaEntrance_Parameter Param = parameter as UI_CinemaEntrance_Parameter;
			if(Param.m_Movieinfo.nID!=0)
			{
				m_labelName.text = "影片名称：" + Param.m_Movieinfo.strName;
				m_label1.text = Param.m_Movieinfo.strLabel1;
				m_label2.text = Param.m_Movieinfo.strLabel2;
				m_label3.text = Param.m_Movieinfo.strLabel3;
				m_label4.text = Param.m_Movieinfo.strLabel4;
				m_labelDescribe.text = Param.m_Movieinfo.strDescribe;
				m_labelScore.text = Param.m_Movieinfo.strScore;
				m_labelPrice.text = ""+Param.m_Movieinfo.nPrice;
				// A film already running gets a live elapsed-time label; a future start gets a
				// fixed date instead.
				if(DateTime.Now>Param.m_Movieinfo.tStartTime)
				{
					StartCoroutine(MovieTimer(Param.m_Movieinfo.tStartTime));
				}
				else
				{
					// Example: a start of 5 March at 19:05 renders as 3月5日 19:05; H is the 24-hour
					// clock without padding.
					m_labelStartTime.text = "放映时间：" + Param.m_Movieinfo.tStartTime.ToString("M月d日 H:mm");
				}
				m_gButton.SetActive(true);

				// The parameter chooses which of the two buttons is visible; any value other than
				// 0 or 1 leaves both as they were.
				if(Param.m_nValue == 0)
				{
					m_gButton1.SetActive(true);
					m_gButton2.SetActive(false);
				}
				else if(Param.m_nValue == 1)
				{
					m_gButton1.SetActive(false);
					m_gButton2.SetActive(true);
				}
				
				m_gDescribeText.SetActive(true);
				// Without an icon URL, SetTexture is not called at all.
				if(Param.m_Movieinfo.strIconURL!=null && Param.m_Movieinfo.strIconURL!=string.Empty)
				{
					SetTexture(Param.m_Movieinfo.strIconURL);
				}
			}
			else
			{
				// In the no-film case, the main button group and the description block are hidden.
				m_labelName.text = "";
				m_label1.text = "";
				m_label2.text = "";
				m_label3.text = "";
				m_label4.text = "";
				m_labelDescribe.text = "暂无影片上映";
				m_labelScore.text = "";
				m_labelPrice.text = "";
				m_labelStartTime.text = "";
				m_gButton.SetActive(false);
				m_gDescribeText.SetActive(false);
			}
			
			base.OpenUI (parameter);
		}		
		
		private void DealDownHeadTexture(Texture2D texHead, string strImageUrl, string strType)
		{
			// The event is shared by every download, so deliveries for other images are skipped,
			// and the handler stays subscribed until its own image arrives.
			if( strImage != strImageUrl )
				return ;
			
			Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
			
			m_texturePic.mainTexture = texHead;
		}
		
		public void SetTexture(string strImageUrl)
		{			
			// The default texture goes up first, so a pending download or a missing file never
			// leaves an earlier film's poster on screen.
			m_texturePic.mainTexture = m_textureDaultTexture;
			
			if(strImageUrl == string.Empty)
			{
				return ;	
			}
			
			// The same path serves both as the cache check below and as the key that
			// DealDownHeadTexture matches downloads against.
			strImage = Game.Instance().UnitManager.Image.GetImageNameByUrl(strImageUrl);
				
			if( File.Exists(strImage) )
			{
				byte[] byteTexture = File.ReadAllBytes(strImage);
				if( byteTexture != null )
				{
					// The 255×255 size is only a placeholder; Texture2D.LoadImage replaces it with
					// the decoded image's own dimensions.
					Texture2D tex = new Texture2D(255, 255);
					tex.LoadImage(byteTexture);
					m_texturePic.mainTexture = tex;
				}
			}
			else
			{
				string strDownlaodUrl;
				
				// The full URL is the configured upload image address followed by the film's
				// relative icon URL.
				strDownlaodUrl = Game.Instance().GameSettingsManager.httpAddress_uploads_image + strImageUrl;
				
				Game.Instance().UnitManager.Image.DoDownload("movie", string.Empty, string.Empty, string.Empty, strDownlaodUrl);
				
				// Removing before adding keeps this handler subscribed at most once, even when
				// SetTexture runs on every opening.
				Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
				Game.Instance().UnitManager.Image.EvnDownLoadTexture += DealDownHeadTexture;			
			}
				
		}
		
		/// <summary>
		/// Runs until stopped by OpenUI or ResetUI, refreshing the label each frame. Example: 90
		/// seconds after the start, TotalHours is 0.025, which is above 0, so the first branch
		/// shows 0 hours, 1 minute and 30 seconds.
		/// </summary>
		private IEnumerator MovieTimer(DateTime tStartTime)
		{
			while(true)
			{
				TimeSpan TStime = DateTime.Now - tStartTime;
				if(TStime.TotalHours > 0)
				{
					m_labelStartTime.text = "已放映" + TStime.Hours + "小时" + TStime.Minutes + "分钟" + TStime.Seconds + "秒";
				}
				else if(TStime.TotalMinutes > 0)
				{
					m_labelStartTime.text = "已放映" + TStime.Minutes + "分钟" + TStime.Seconds + "秒";
				}
				else
				{
					m_labelStartTime.text = "已放映" + TStime.Seconds + "秒";
				}
				yield return null;
			}
		}
		
		public override void ResetUI ()
		{
			base.ResetUI ();
			// Stopping coroutines on reset ends MovieTimer while the card is hidden.
			StopAllCoroutines();	
		}
		
		public override void OnKeyBackThis()
		{
			base.OnKeyBackThis();
			Game.Instance().UIController.CloseUI (UIType.UIT_CinemaEntrance);
		}
		
		public override void OnKeyMenuThis()
		{
			base.OnKeyMenuThis();
			Game.Instance().UIController.CloseUI (UIType.UIT_CinemaEntrance);
		}
		
		public override void Envent( UIEventIndex idx )
		{
			base.Envent(idx);
			
			if(idx == UIEventIndex.UIEI_ButtonClicked_1)
			{
    			// The card closes right after the enter request, whatever that request leads to.
    			Game.Instance().UnitManager.CinemaManage.EnterCinema();
				Game.Instance().UIController.CloseUI (UIType.UIT_CinemaEntrance);
			}
		}
	}
	
	/// <summary>
	/// Carries the film to display and m_nValue, which picks which of the card's two buttons is
	/// shown.
	/// </summary>
	public class UI_CinemaEntrance_Parameter : UIParameterBase
	{
		public MovieInfo m_Movieinfo;
		public int m_nValue;
		
		public UI_CinemaEntrance_Parameter(MovieInfo info, int nValue)
		{
			m_Movieinfo = info;
			m_nValue = nValue;
		}
	}
}
