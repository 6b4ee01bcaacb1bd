/*
 * Cinema counterpart of the chat invitation prompt: it shows the inviter, a line naming the
 * current film when one is known, and a ten-second countdown. Replies go to the cinema manager's
 * ResponseInvite: button 1 sends 1, button 2 sends 0, and an expired countdown sends 3. A warning
 * object is shown unless the image manager reports a WiFi connection. The back key stops the
 * countdown and closes the panel without replying.
 */
using System.Collections;
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
	public class UI_Cinema_Invitation : UIBase 
	{
		public UISprite m_spriteIcon;
		public UILabel m_labelName;
		public UILabel m_labelTime;
		public UISprite m_spriteSex;
		public UILabel m_labelText;
		public GameObject m_gWarning;
		
		public override void OpenUI(UIParameterBase parameter )
		{
			base.OpenUI(parameter);
			UI_Cinema_Invitation_Parameter para = parameter as UI_Cinema_Invitation_Parameter;
			// The name label is read back later as the inviter name for every ResponseInvite call.
			m_labelName.text = para.m_strName;
			// Reads the film name from the current cinema state, not from the parameter; an invitee
			// who has not seen the cinema's card has none.
			GarviTor.Common.MovieInfo movie = Game.Instance().UnitManager.CinemaManage.CurrentMovie;
			// A null film falls back to a generic invitation text.
			m_labelText.text = movie != null ? "请您观看电影《" + movie.strName + "》" : "请您看电影";
			m_spriteIcon.spriteName = para.m_strIcon;
			// Only the value 1 selects the first sex sprite; all other values select the second.
			if(para.m_nSex == 1)
			{
				m_spriteSex.spriteName = "UI_Common_TuBiao_Nv";
			}
			else
			{
				m_spriteSex.spriteName = "UI_Common_TuBiao_Nan";
			}
			StartCoroutine(Wait());
			
			// The warning is visible whenever the connection is not reported as WiFi.
			if(Game.Instance().UnitManager.Image.IsNetworkWIFI())
			{
				m_gWarning.SetActive(false);
			}
			else
			{
				m_gWarning.SetActive(true);
			}
		}
		
		IEnumerator Wait()
		{
			float fTime = Time.realtimeSinceStartup;
			float fDelta = 0;
			// Same real-time countdown as the chat invitation: 6.2 seconds elapsed truncates to 6
			// and shows 4.
			while(fDelta < 10)
			{
				fDelta = Time.realtimeSinceStartup-fTime;
				m_labelTime.text = ""+(10-(int)fDelta);
				yield return new WaitForSeconds(0);
			}
			Game.Instance().UIManager.Controller.CloseUI(UIType);
			// The timeout reply code is 3, sent after the close request.
			Game.Instance().UnitManager.CinemaManage.ResponseInvite(m_labelName.text,3);
			yield break;
		}
		
		public override void Envent( UIEventIndex idx )
		{
			base.Envent(idx);
			if(!usingThis)
				return ;

			if(idx == UIEventIndex.UIEI_ButtonClicked_1)
			{
				Game.Instance().UnitManager.CinemaManage.ResponseInvite(m_labelName.text,1);
				// Stopping the countdown prevents a later code 3 reply after this one.
				StopAllCoroutines();
				Game.Instance().UIManager.Controller.CloseUI(UIType);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_2)
			{
				Game.Instance().UnitManager.CinemaManage.ResponseInvite(m_labelName.text,0);
				StopAllCoroutines();
				Game.Instance().UIManager.Controller.CloseUI(UIType);
			}
		}
		
		public override void OnKeyBackThis ()
		{
			base.OnKeyBackThis ();
			// Closing by the back key sends no reply to the inviter.
			StopAllCoroutines();
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		}
	}
	
	public class UI_Cinema_Invitation_Parameter : UIParameterBase
	{
		public string m_strName;
		public string m_strIcon;
		public int m_nSex;
		
		public UI_Cinema_Invitation_Parameter(string strName,string strIcon,int nSex)
		{
			m_strName = strName;
			m_strIcon = strIcon;
			m_nSex = nSex;
		}
	}
}
