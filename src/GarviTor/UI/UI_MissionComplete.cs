using UnityEngine;
using System.Collections;

using GarviTor.Common;

namespace GarviTor.UI {
	/// <summary>
	/// 任务完成时界面参数.
	/// </summary>
	public class UI_MissionComplete_Parameter : UIParameterBase {
		/// <summary>
		/// The m_str mission name.
		/// </summary>
		public string		m_strMissionName;
		/// <summary>
		/// The mission get money.
		/// </summary>
		public int			m_nMissionGetMoney;
	}
	
	/// <summary>
	/// UI_MissionComplete.
	/// 
	/// </summary>
	public class UI_MissionComplete : UIBase {		
		/// <summary>
		/// The U i_ name.
		/// </summary>
		public UILabel 		UI_Name;
		/// <summary>
		/// The U i_ get money count.
		/// </summary>
		public UILabel		UI_GetMoneyCount;
		
		/// <summary>
		/// Opens the U.
		/// </summary>
		/// <param name="parameter">UI参数.</param>
		public override void OpenUI(UIParameterBase parameter) {
			// The parameter must be a UI_MissionComplete_Parameter. Anything else leaves param
			// null, and the label assignment below throws.
			UI_MissionComplete_Parameter param = parameter as UI_MissionComplete_Parameter;
			StopAllCoroutines();
			uiRoot.SetActive(true);
			UI_Name.text = param.m_strMissionName;
			UI_GetMoneyCount.text = string.Empty + param.m_nMissionGetMoney;
			StartCoroutine(CloseFinishMissionUI());
		}
		
		/// <summary>
		/// 关闭任务完成界面协程.
		/// </summary>
		/// <returns>The finish mission U.</returns>
		IEnumerator CloseFinishMissionUI() {
			// The banner hides itself after 2 seconds. ResetUI stops this coroutine before hiding.
			yield return new WaitForSeconds(2f);
			uiRoot.SetActive(false);
		}
		
		
		/// <summary>
		/// Res the U.
		/// </summary>
		public override void ResetUI() {
			StopAllCoroutines();
			uiRoot.SetActive(false);
		}
	}
}
