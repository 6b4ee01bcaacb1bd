/*
 * Invitation picker with a player list and a friend list, each holding the keyword the user has
 * chosen. Buttons 1 and 2 send an invite with the player-list or friend-list keyword to the chat
 * room manager, and buttons 3 and 4 send the same keywords to the cinema manager. Back closes the
 * panel; menu swaps it for the main menu.
 */
using UnityEngine;

using GarviTor.Manager;

namespace GarviTor.UI
{
	public class UI_ChatRoom_SelectPlayer : UIBase 
	{
		public UIChatTargetList playerList;
		public UIChatTargetList friendList;
		
		public override void OnKeyBackThis ()
		{
			base.OnKeyBackThis ();

			Game.Instance().UIManager.Controller.CloseUI(this.UIType);
		}

		public override void OnKeyMenuThis ()
		{
			base.OnKeyMenuThis ();

			Game.Instance().UIManager.Controller.CloseThisOpenNextUI(this.UIType,UIType.UIT_MainMenuCtrl,null,null);
		}

		public override void Envent( UIEventIndex idx )
		{
			base.Envent( idx );
			if(idx == UIEventIndex.UIEI_ButtonClicked_1)
			{
				// The panel stays open after inviting, so several invitations can be sent in a
				// row.
				Game.Instance().UnitManager.ChatRoom.InvitePlayer(playerList.m_strKeyword);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_2)
			{
				Game.Instance().UnitManager.ChatRoom.InvitePlayer(friendList.m_strKeyword);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_3)
			{
				Game.Instance().UnitManager.CinemaManage.InvitePlayer(playerList.m_strKeyword);
			}
			else if(idx == UIEventIndex.UIEI_ButtonClicked_4)
			{
				Game.Instance().UnitManager.CinemaManage.InvitePlayer(friendList.m_strKeyword);
			}
		}
	}
}
