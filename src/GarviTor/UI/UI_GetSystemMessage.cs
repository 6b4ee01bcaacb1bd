/*
 * Plays queued system messages one at a time. OpenUI appends to m_listMessage. Each message stays
 * visible for six seconds and is then removed, and after one more second the next message starts.
 * bPlaye stops a new arrival from replacing the message on screen.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace GarviTor.UI
{
	public class UI_GetSystemMessage_Parameter:UIParameterBase
	{
        public string strValue;
		public UI_GetSystemMessage_Parameter(){}
	}

	public class UI_GetSystemMessage : UIBase
	{
		/// <summary>
		/// True from the moment a message is shown until the one-second gap after it ends.
		/// </summary>
		bool bPlaye = false;
		public UILabel m_labelSystemMessage;
		List<string> m_listMessage = new List<string>();
		
		void Awake()
		{
			// Starts the panel hidden with an empty queue and no timer.
			ResetUI ();
		}
		
		IEnumerator DealPlayEnd()
		{
			yield return new WaitForSeconds(6.0f);
			uiRoot.gameObject.SetActive(false);
			
			m_listMessage.RemoveAt(0);
			
			yield return new WaitForSeconds(1.0f);
			bPlaye = false;
			DealPlayMessage();
		}

        public override void OpenUI(UIParameterBase parameter)
		{		
            UI_GetSystemMessage_Parameter parameterValue = parameter as UI_GetSystemMessage_Parameter;

            m_listMessage.Add(parameterValue.strValue);
			DealPlayMessage();
		}
		
		void DealPlayMessage()
		{
			if (m_listMessage.Count > 0)
			{
				
				if (bPlaye == false)
				{
					bPlaye = true;
					uiRoot.gameObject.SetActive(true);
					m_labelSystemMessage.text = m_listMessage[0];	
					StartCoroutine(DealPlayEnd());
				}
				
			}
		}

		public override void ResetUI ()
		{
			StopAllCoroutines();
			m_listMessage.Clear();
			bPlaye = false;
			uiRoot.SetActive(false);
		}


	}
}
