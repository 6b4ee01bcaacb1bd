/*
 * On click, closes the message info screen and opens the view board for parentItem's player. It
 * passes previous UI message info, so the back key returns there. Without parentItem it opens an
 * empty board that just closes on back. No voice URL is passed, so the board's voice URL is left
 * unchanged.
 */
using GarviTor;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.UI.Common;

public class UIMessageShowViewBoard : UnityEngine.MonoBehaviour
{
    public MessageItem parentItem;
    public bool showLeaveAMessageButton = true;
    public bool showVisitButton = true;
    public bool showAddFriendButton = true;
    public bool showPlay = true;

	void OnClick () 
    {
        if(parentItem != null)
		    Game.Instance().UIManager.Controller.CloseThisOpenNextUI(UIType.UIT_MessageInfo, UIType.UIT_ViewBoard,
                new UI_ViewBoard_Parameter(parentItem.Parameter, parentItem.HeadIcon, null, showLeaveAMessageButton, showVisitButton, showAddFriendButton, showPlay, UIType.UIT_MessageInfo, parentItem.ImageURL), null);
        else
            Game.Instance().UIManager.Controller.OpenUI(UIType.UIT_ViewBoard, new UI_ViewBoard_Parameter(null, null, null, showLeaveAMessageButton, showVisitButton, showAddFriendButton, showPlay, UIType.UIT_Unknown, null), null);
    }
}
