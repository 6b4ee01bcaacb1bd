/*
 * Shows a message with a picture for three seconds. The picture comes from one of three sources.
 * With no URL, it is a character head picture chosen by the icon name. Otherwise it is a local
 * file whose name the image manager derives from the URL. If that file is absent, it is a download
 * whose finished texture arrives through EvnDownLoadTexture and is kept only when its name
 * matches.
 */
using UnityEngine;
using System.Collections;
using GarviTor.Unit;
using System.IO;
using GarviTor.Manager;

namespace GarviTor.UI
{
	public class UI_GetMessage_Parameter:UIParameterBase
	{
		public string m_strMessage;
		public string m_strImageUrl;
		public string m_strIcon;
		public UI_GetMessage_Parameter( string strMessage, string strImageUrl, string strIcon)
		{
			m_strMessage = strMessage;
			m_strImageUrl = strImageUrl;
			m_strIcon = strIcon;
		}
	}
	
	public class UI_GetMessage : UIBase
	{
		public UITexture m_labelIcon;
		public UILabel UI_AddMessage_Message;
		string strImageUrl = string.Empty;
		#region
		public override void OpenUI (UIParameterBase parameter)
		{
			UI_GetMessage_Parameter parameterValue = parameter as UI_GetMessage_Parameter;
			
			// Restarting the timer gives every new message its full three seconds on screen.
			StopAllCoroutines();
			uiRoot.SetActive(true);
			
			UI_AddMessage_Message.text = parameterValue.m_strMessage;
			
			StartCoroutine(ShowTipMessage());

			strImageUrl = Game.Instance ().UnitManager.Image.GetImageNameByUrl (parameterValue.m_strImageUrl);

			if (parameterValue.m_strImageUrl == string.Empty) 
			{
				m_labelIcon.mainTexture = Game.Instance().GetCharacterHeadPic(parameterValue.m_strIcon);
			}
			else if (System.IO.File.Exists(strImageUrl))
			{
				byte[] fileData = File.ReadAllBytes (strImageUrl);
				if (fileData != null)
				{
					// The 255 by 255 size is only a starting size; LoadImage replaces it with the
					// decoded image's own size.
					Texture2D texHead = new Texture2D (255, 255);
					texHead.LoadImage (fileData);
					m_labelIcon.mainTexture = texHead;
				}

			}
			else
			{
				Game.Instance().UnitManager.Image.DoDownload ("friend", "", "", "", parameterValue.m_strImageUrl);
				// Removing the handler before adding it keeps a single subscription when several
				// downloads are requested in a row.
				Game.Instance().UnitManager.Image.EvnDownLoadTexture-=DealDownHeadTexture;
				Game.Instance().UnitManager.Image.EvnDownLoadTexture+=DealDownHeadTexture;


			}
		}
		
		IEnumerator ShowTipMessage()
		{
			yield return new WaitForSeconds(3.0f);
			uiRoot.SetActive(false);
		}
		
		public override void ResetUI ()
		{
			StopAllCoroutines();
			uiRoot.SetActive(false);
		}
		#endregion
       
		public void DealDownHeadTexture(Texture2D texHead,string strImage,string strType)
		{
           
            // Other finished downloads are ignored. Only the one named like the latest requested
            // URL is applied, and the handler then unsubscribes itself.
            if (strImage != strImageUrl)
            {
                return;
            }
            Game.Instance().UnitManager.Image.EvnDownLoadTexture -= DealDownHeadTexture;
			m_labelIcon.mainTexture = texHead;
		}
	}
 
}
