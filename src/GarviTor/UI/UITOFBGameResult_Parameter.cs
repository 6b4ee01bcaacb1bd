/*
 * Carries the player list and the winning camp, which defaults to 0, to the match result and
 * settlement screens through OpenUI.
 */
using System.Collections.Generic;
using GarviTor.Common;

namespace GarviTor.UI
{

	/// <summary>
	/// 比赛结果界面参数
	/// </summary>
	public class UITOFBGameResult_Parameter : UIParameterBase
	{
		public List<TofbPlayerInfo> m_lList;
		//获胜阵营
		public uint m_uSuccessCamp;

		public UITOFBGameResult_Parameter(List<TofbPlayerInfo> lList, uint uSuccessCamp = 0)
		{
			m_lList = lList;
			m_uSuccessCamp = uSuccessCamp;
		}
	}

}
