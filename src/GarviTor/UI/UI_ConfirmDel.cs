/*
 * Yes/no dialog for a delete. OpenUI copies the caller's callback from the parameter into
 * EvnConfirmDelete. Button 1 invokes it and then closes; button 2 and the back key only close.
 * ResetUI clears the callback so a later opening cannot fire a stale one.
 */
using UnityEngine;


namespace GarviTor.UI
{
public class UI_ConfirmDel : UIBase 
{
	public event Delegate_ConfirmDelete EvnConfirmDelete; 
	
	public override void Envent( UIEventIndex idx )
	{
			base.Envent(idx);
			
			if (!usingThis)
					return;
			
			if (idx == UIEventIndex.UIEI_ButtonClicked_1)
			{
				// No callback means the confirm button just closes the dialog.
				if (EvnConfirmDelete != null)
				{
					EvnConfirmDelete();
				}
				Game.Instance().UIManager.Controller.CloseUI(UIType);
			}
			else if (idx == UIEventIndex.UIEI_ButtonClicked_2)
			{
				Game.Instance().UIManager.Controller.CloseUI(UIType);;
			}
	}
		
		public override void OnKeyBackThis()
		{
			base.OnKeyBackThis();
			if (!usingThis)
				return;
			Game.Instance().UIManager.Controller.CloseUI(UIType);
			
		}
	
		public override void OpenUI (UIParameterBase parameter)
		{
			base.OpenUI (parameter);
			UI_ConfirmDel_ParaMeter m_para = parameter as UI_ConfirmDel_ParaMeter;
			// Plain assignment replaces any earlier handler, so each opening has exactly the
			// callback it was given.
			EvnConfirmDelete = m_para.m_Fanc;
		}
		
		public override void ResetUI ()
		{
			base.ResetUI ();
			EvnConfirmDelete = null;
		}
}

/// <summary>
/// Holds the callback the dialog runs when the delete is confirmed.
/// </summary>
public class UI_ConfirmDel_ParaMeter :UIParameterBase
 {

	 public Delegate_ConfirmDelete m_Fanc;
	
	 public UI_ConfirmDel_ParaMeter (Delegate_ConfirmDelete Fanc)
	 {
	 	m_Fanc = Fanc;
	 }
 }
}
