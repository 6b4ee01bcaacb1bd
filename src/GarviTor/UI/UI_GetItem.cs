/*
 * Shows a received item's name and icon sprite for three seconds, then hides the panel.
 */
using UnityEngine;
using System.Collections;

namespace GarviTor.UI
{
	public class UI_GetItem_Parameter:UIParameterBase
	{
		public string m_strName;
		public string m_strIcon;
		public UI_GetItem_Parameter( string strName, string strIcon)
		{
			m_strIcon = strIcon;
			m_strName = strName;
		}

	}

	public class UI_GetItem : UIBase
	{
		public UILabel m_labelGetItem_Name;
		public UISprite m_spriteGetItem_Icon;

		#region
		public override void OpenUI (UIParameterBase parameter)
		{
			UI_GetItem_Parameter parameterValue = parameter as UI_GetItem_Parameter;

			// Stopping the running timer first means a second item restarts the three-second
			// countdown instead of being hidden early by the first one's timer.
			StopAllCoroutines();
			uiRoot.SetActive(true);

			m_spriteGetItem_Icon.spriteName = parameterValue.m_strIcon;
			m_labelGetItem_Name.text = parameterValue.m_strName;

			StartCoroutine(CloseUI());
		}

		IEnumerator CloseUI()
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
	}

}
