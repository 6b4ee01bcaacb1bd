/*
 * Shows an incoming chat room invitation with the inviter's name, icon and sex sprite, plus a
 * ten-second countdown. The reply goes to the chat room manager through ResponseInvite: button 1
 * sends 1, button 2 sends 0, and an expired countdown sends 3. Each of these paths closes the
 * panel, and the button paths first stop the countdown so it cannot send a second reply. The back
 * key closes the panel without sending any reply.
 */
using System.Collections;
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI
{
	public class UI_ChatRoom_Invitation : UIBase 
	{
		public UISprite m_spriteIcon;
		public UILabel m_labelName;
		public UILabel m_labelTime;
		public UISprite m_spriteSex;
		
		public override void OpenUI(UIParameterBase parameter )
		{
			base.OpenUI(parameter);
			UI_ChatRoom_Invitation_Parameter para = parameter as UI_ChatRoom_Invitation_Parameter;
			// The label doubles as storage: every ResponseInvite call later reads the inviter's
			// name back from it.
			m_labelName.text = para.m_strName;
			m_spriteIcon.spriteName = para.m_strIcon;
			// Only the value 1 picks the first sprite; 0 and every other value fall to the second.
			if(para.m_nSex == 1)
			{
				m_spriteSex.spriteName = "UI_Common_TuBiao_Nv";
			}
			else
			{
				m_spriteSex.spriteName = "UI_Common_TuBiao_Nan";
			}
			// The coroutine belongs to this component, so StopAllCoroutines in the handlers below
			// ends it.
			StartCoroutine(Wait());
		}
		
		IEnumerator Wait()
		{
			float fTime = Time.realtimeSinceStartup;
			float fDelta = 0;
			// Real time since startup is used, so Time.timeScale does not slow the count. Example:
			// fDelta 3.7 truncates to 3 and the label shows 7; the loop exits once fDelta reaches
			// 10.
			while(fDelta < 10)
			{
				fDelta = Time.realtimeSinceStartup-fTime;
				m_labelTime.text = ""+(10-(int)fDelta);
				// A zero-second wait resumes on a later frame, so the label refreshes about once
				// per frame.
				yield return new WaitForSeconds(0);
			}
			Game.Instance().UIManager.Controller.CloseUI(UIType);
			// The timeout reply is code 3, sent after the panel is asked to close.
			Game.Instance().UnitManager.ChatRoom.ResponseInvite(m_labelName.text,3);
			yield break;
		}
		
		public override void Envent( UIEventIndex idx )
		{
			base.Envent(idx);
			if(!usingThis)
				return ;
			
			if(idx == UIEventIndex.UIEI_ButtonClicked_1)
			{
				Game.Instance().UnitManager.ChatRoom.ResponseInvite(m_labelName.text,1);
				// Stopping the countdown here keeps Wait from later sending a code 3 reply as
				// well.
				StopAllCoroutines();
				Game.Instance().UIManager.Controller.CloseUI(UIType);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_2)
			{
				Game.Instance().UnitManager.ChatRoom.ResponseInvite(m_labelName.text,0);
				StopAllCoroutines();
				Game.Instance().UIManager.Controller.CloseUI(UIType);
			}
		}
		
		public override void OnKeyBackThis ()
		{
			base.OnKeyBackThis ();
			StopAllCoroutines();
			Game.Instance().UIManager.Controller.CloseUI(UIType);
		}
	}
	
	public class UI_ChatRoom_Invitation_Parameter : UIParameterBase
	{
		public string m_strName;
		public string m_strIcon;
		public int m_nSex;
		
		public UI_ChatRoom_Invitation_Parameter(string strName,string strIcon,int nSex)
		{
			m_strName = strName;
			m_strIcon = strIcon;
			m_nSex = nSex;
		}
	}
}
