/*
 * Result banner. On open it hides all four sprites and finds the local chief player's camp by
 * matching character names in the parameter's player list. It shows success or failure by
 * comparing that camp with the winning camp, shows the red or blue sprite for camp 0 or 1, and
 * closes itself three seconds later through a coroutine.
 */
using System.Collections;
using UnityEngine;
using GarviTor.Common;

namespace GarviTor.UI
{
	public class UI_TOFBGameFinish : UIBase
	{
		public UISprite spriteSuccess;
		public UISprite spriteFailed;

		public UISprite spriteRed;
		public UISprite spriteBlue;

		public override void OpenUI(UIParameterBase parameter)
		{
			base.OpenUI(parameter);

			UITOFBGameResult_Parameter param = parameter as UITOFBGameResult_Parameter;

			spriteSuccess.gameObject.SetActive(false);
			spriteFailed.gameObject.SetActive(false);
			spriteRed.gameObject.SetActive(false);
			spriteBlue.gameObject.SetActive(false);

			// If no listed name matches, this stays 0, and the player is then treated as camp 0
			// for both the result and the camp sprite.
			uint camp = 0;
			foreach (TofbPlayerInfo info in param.m_lList)
			{
				if (info.strPlayerName == Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName)
				{
					camp = info.uCampID;
					break;
				}
			}
			
			if (param.m_uSuccessCamp == camp)
			{
				spriteSuccess.gameObject.SetActive(true);
			}
			else
			{
				spriteFailed.gameObject.SetActive(true);
			}

			if (camp == 0)
			{
				spriteRed.gameObject.SetActive(true);
			}
			else if (camp == 1)
			{
				spriteBlue.gameObject.SetActive(true);
			}


			StartCoroutine(ShowList());

		}



		private IEnumerator ShowList()
		{
			// WaitForSeconds counts scaled time, so the delay follows Time.timeScale.
			yield return new WaitForSeconds(3.0f);
			Game.Instance().UIManager.Controller.CloseUI(this.UIType);
		}
	}
}
