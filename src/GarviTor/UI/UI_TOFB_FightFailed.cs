/*
 * Failure notice that shows a warning text from its Parameters. The static openFormEnable is
 * shared by all instances: OpenUI sets it to false and CloseUI sets it back to true, just before
 * destroying the panel.
 */
using UnityEngine;
using GarviTor.Manager;
using GarviTor.Net;

namespace GarviTor.UI
{
	public class UI_TOFB_FightFailed : UIBase
	{

		public GameObject UIRoot;

		public UILabel labelText;

		public static bool openFormEnable = true;

		public class Parameters : UIParameterBase
		{
			public string strWarnningText = string.Empty;
		}

		public override void OpenUI(UIParameterBase parameter)
		{

			Parameters param = parameter as Parameters;
			// Without matching Parameters the label keeps its previous text.
			if (param != null)
			{
				SetWarnningText(param.strWarnningText);
			}
			UIRoot.SetActive(true);
			openFormEnable = false;
		}

		public void CloseUI()
		{
			UIRoot.SetActive(false);
			openFormEnable = true;
			GameObject.Destroy(this.gameObject);
		}

		public void SetWarnningText(string text)
		{
			// The label is optional; when it is unassigned the text is dropped.
			if (labelText != null)
			{
				labelText.text = text;
			}
		}
	}
}
