/*
 * A RayRecrive that, when the ray activates it, shows a board for the current territory's house:
 * its title, the host's icon and voice URL, and buttons that depend on whether the house is the
 * player's own or a friend's. Host info, self-house voice messages and friendship answers arrive
 * through events subscribed in Start and removed in OnDestroy. The host info is cached for the
 * next activation. While active it sets the static UseHoLoMap and holds one cursor-show count, and
 * DisableEvent releases both.
 */
using UnityEngine;
using GarviTor.Common;
using GarviTor;
using GarviTor.Scene;
using GarviTor.Manager;

public class HoloScreen : RayRecrive
{
	public static bool UseHoLoMap = false;
	
	public GameObject UI;
	public UILabel hostName;
	
    public GarviTor.UI.UIViewBoard uiViewBoard;

    GarviTor.Common.CharacterInfo hostInfo;

	string territoryName = string.Empty;

	void Start()
	{
		GarviTor.Game.Instance().CharacterManager.EvnOnCurrentHouseHostInfoChanged += HandleOnHostInfoChanged;
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveSelfHouseMessage += HandleOnReceiveSelfHouseMessage;
		GarviTor.Game.Instance().MessageProcessor.EvnOnGetIsChiefPlayerFriend += HandleEvnOnGetIsChiefPlayerFriend;
        if (uiViewBoard != null)
        {
            uiViewBoard.SetVoiceURL(GarviTor.Game.Instance().CharacterManager.ChiefPlayerInfo.strVoiceUrl);
        }
	}

	void OnDestroy()
	{
		GarviTor.Game.Instance().CharacterManager.EvnOnCurrentHouseHostInfoChanged -= HandleOnHostInfoChanged;
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveSelfHouseMessage -= HandleOnReceiveSelfHouseMessage;
		GarviTor.Game.Instance().MessageProcessor.EvnOnGetIsChiefPlayerFriend -= HandleEvnOnGetIsChiefPlayerFriend;
	}

	void HandleOnHostInfoChanged(GarviTor.Common.CharacterInfo info)
	{
        // Only the first host info received updates the board directly; later ones are just cached
        // and applied on activation.
        if (hostInfo == null && uiViewBoard != null)
        {
            uiViewBoard.SetIcon(info.strIcon, info.strImageUrl);
            if (!string.IsNullOrEmpty(info.strVoiceUrl))
            {
                uiViewBoard.SetVoiceURL(info.strVoiceUrl);
            }
        }

		hostInfo = info;
	}

    void HandleOnReceiveSelfHouseMessage(string strURL)
    {
        if (uiViewBoard != null)
            uiViewBoard.SetVoiceURL(strURL);
    }

	protected override void EnableEvent (Transform sender)
	{
		// This guard keeps UseHoLoMap and the cursor count changing once per activation, so
		// ShowCursor and HideCursor stay paired.
		if(isActivity)return;
		
		UseHoLoMap = true;
		base.EnableEvent (sender);

		//得到游戏场景的名字
		territoryName = GameObject.FindGameObjectWithTag("EnterPos").GetComponent<NormalScene>().territory;
		
		//设置面板标题
        if (uiViewBoard != null)
        {
            uiViewBoard.SetParameter(territoryName);
            //设置房主信息
            if (hostInfo != null)
                uiViewBoard.SetIcon(hostInfo.strIcon, hostInfo.strImageUrl);

            // Case-insensitive match of the territory against the player's own name means this is
            // the player's own house.
            if (territoryName.ToLower().CompareTo(Game.Instance().CharacterManager.ChiefPlayerInfo.strCharacterName.ToLower()) == 0)
            {
                //是自己家
                uiViewBoard.SetVisibleButton(true, false, false, true);
                uiViewBoard.SetIcon(Game.Instance().CharacterManager.ChiefPlayerInfo.strIcon, Game.Instance().CharacterManager.ChiefPlayerInfo.strImageUrl);
            }
            else
            {
                //看是否是朋友
                GarviTor.Game.Instance().UnitManager.FriendUnit.GetIsChiefPlayerFriend(territoryName);

                uiViewBoard.SetVisibleButton(true, false, false, true);
            }

            if(hostInfo != null && !string.IsNullOrEmpty(hostInfo.strVoiceUrl))
            {
                uiViewBoard.SetVoiceURL(hostInfo.strVoiceUrl);
            }
        }

		//重置UI文字
		UI.SetActive(true);
		hostName.text = territoryName + "的家";
		
		//显示小手
		GarviTor.RayCast.ShowCursor();
	}

	void HandleEvnOnGetIsChiefPlayerFriend(bool isTrue, string strFriendName)
	{
		// Answers for any other name are ignored; when the owner is not a friend, the third button
		// is turned on.
		if(strFriendName == territoryName && !isTrue)
		{
			uiViewBoard.SetVisibleButton(true, false, true, true);
		}
	}

	protected override void DisableEvent ()
	{
		if(!isActivity)return;
		
		base.DisableEvent ();
		
		UI.SetActive(false);
		
		GarviTor.RayCast.HideCursor();

		UseHoLoMap = false;
	}
}
