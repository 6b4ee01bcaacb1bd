/*
 * An NPC the player greets as part of the daily NPC-greet task. Start uses the task state to
 * decide whether this NPC is still waiting for a greeting: then the state icon is shown and the
 * social UI stays locked. Pressing OK while active sends a greet request if needed, and opens the
 * social UI once it is unlocked and the game is in GameState.None. A successful greet response for
 * this NPC unlocks it, spawns the greet effect and, through fDelayTime counted down in Update,
 * shows the online-state icon three seconds later. GetCharacterInfo fills in the identity, title
 * and state that the UI uses.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Net;

public class NPCProcessor : RayRecrive {

    public uint NPCID;
	public string NPCName;
	public string strIcon;
	public string strImageUrl;
	public uint sex;
	public GameObject nameLabel;//浮动的名字标签
	public GameObject NPCState; //浮动的NPC状态图标
    public GameObject UIroot;
    public GameObject labTitle;//半选中状态时加载显示的称号

	public UISprite picPlayerState;                             // 玩家在线状态
    public GameObject m_gNameUI;                                //自选UI

	public bool CanShowUI 
	{
		set
		{
			canShowUI = value;
		}
		get
		{
			return canShowUI;
		}
	}

	public Material mMaterial;
	public Material mLastMaterial;

	public GameObject m_gGreetFx;                                //打招呼调用的特效
	public Transform FxPos;                                      //打招呼调用特效的位置

    bool greeted = true;
	private bool canShowUI = false;
	PlayerAppendage playerAppendage;
	string strPlayerState = string.Empty;
	
	/// <summary>
	/// Negative means no pending countdown; a greet response sets it to 3 seconds.
	/// </summary>
	float fDelayTime = -1f;

	void Start()
	{
		greeted = true;
		canShowUI = false;
		
		NPCState.SetActive(false);
		UIroot.SetActive(false);
		
		playerAppendage = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerAppendage>();
		if(!GarviTor.Game.Instance().DailyTaskManager.IsFinishDailyTask((uint)EDailyTask.TaskType_NpcGreet))
		{
			if(GarviTor.Game.Instance().DailyTaskManager.IsFinishDailyTaskByName((uint)EDailyTask.TaskType_NpcGreet, NPCName))
			{
				greeted = true;
				canShowUI = true;
				NPCState.SetActive(false);
				
				// strPlayerState is only non-empty here if GetCharacterInfo ran before Start.
				if(strPlayerState != string.Empty)	
				{
					picPlayerState.spriteName = strPlayerState;
					UIroot.SetActive(true);
				}
			}
			else
			{
				greeted = false;
				canShowUI = false;
				NPCState.SetActive(true);
			}
		}
		else
		{
			canShowUI = true;
		}
        
        if (playerAppendage != null)
        {
            // Removing before adding keeps at most one subscription of each handler.
            playerAppendage.EventOnUpdateCompletedInfo -= HandleEventOnUpdateCompletedInfo;
            playerAppendage.EventOnUpdateCompletedInfo += HandleEventOnUpdateCompletedInfo;
        }
        
        GarviTor.Game.Instance().MessageProcessor.EvnOnSynPlayerTitle -= UpdateTitle;
        GarviTor.Game.Instance().MessageProcessor.EvnOnSynPlayerTitle += UpdateTitle;

        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveDoGreetResponse -= HandleEvnOnReceiveDoGreetResponse;
        GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveDoGreetResponse += HandleEvnOnReceiveDoGreetResponse;
	}

	protected override void Update()
	{
		base.Update();
		
		if(fDelayTime >= 0f)
		{
			fDelayTime -= Time.deltaTime;
			// Once the countdown crosses zero the icon is shown, and a negative value stops
			// further countdown.
			if(fDelayTime <= 0f)
			{
				DelayShowState();
			}
		}
	}

	void OnDestroy()
	{
		GarviTor.Game.Instance().MessageProcessor.EvnOnReceiveDoGreetResponse -= HandleEvnOnReceiveDoGreetResponse;
        if (playerAppendage != null)
        {
            playerAppendage.EventOnUpdateCompletedInfo -= HandleEventOnUpdateCompletedInfo;
        }
        
        GarviTor.Game.Instance().MessageProcessor.EvnOnSynPlayerTitle -= UpdateTitle;
	}

	protected override void EnableEvent (Transform sender)
	{
		base.EnableEvent (sender);

        m_gNameUI.SetActive(true);
        labTitle.SetActive(true);
		// The current material is kept so DisableEvent can restore it; if none was saved, the
		// highlight stays.
		mLastMaterial = NPCState.GetComponent<Renderer>().material;
		NPCState.GetComponent<Renderer>().material = mMaterial;
	}

	protected override void DisableEvent ()
	{
		base.DisableEvent ();

		m_gNameUI.SetActive(false);
		labTitle.SetActive(false);
		if (mLastMaterial != null)
		{
			NPCState.GetComponent<Renderer>().material = mLastMaterial;
		}
	}
	
	public override void OnKeyOkKeyRelease ()
	{
		base.OnKeyOkKeyRelease ();
		
		// Only acts while in range and active, since the base sets isActivity.
		if(!isActivity) 
		{
			return;
		}

		// A greet request goes out on every press until a successful response sets greeted.
		if(!greeted)
		{
			NetPacket_String packetDoGreet = new NetPacket_String((ushort)NetPacketDef.GreetDoRequest);
			packetDoGreet.strValue = NPCName;
			GarviTor.Game.Instance().SendPacket(packetDoGreet);
		}
		
		if(canShowUI)
		{
			if(GarviTor.Game.Instance().StateManager.State == GarviTor.Manager.GameState.None)
				playerAppendage.OpenSocityUI(NPCName, sex, strIcon, strImageUrl);
		}
    }


	/// <summary>
	///		获得NPC的具体信息服务器调用传入NPC的名字
	/// </summary>
	public void GetCharacterInfo(uint uID, string strName, uint uSex, string strIconName, string strImage, string strState, string strCurTitle)
    {
        NPCID = uID;
        NPCName = strName;
		// The state is only stored here; it is shown later by Start, a greet response or
		// DelayShowState.
		nameLabel.GetComponent<UILabel>().text = strName;
        labTitle.GetComponent<UILabel>().text = strCurTitle;
        labTitle.GetComponent<UILabel>().color = GarviTor.Game.Instance().AchievementManager.GetTitleColor(strCurTitle);

        //显示玩家的性别
		sex = uSex;

        //设置玩家的头像
		strIcon = strIconName;
		strImageUrl = strImage;
		
		//保存状态
		strPlayerState = strState;
    }
    
    public void UpdateTitle(string strName, string strCurTitle)
    {
        // Title updates are broadcast for every player, so only the one matching this NPC's name
        // is applied.
        if(strName == NPCName)
        {
        	labTitle.GetComponent<UILabel>().text = strCurTitle;
        	labTitle.GetComponent<UILabel>().color = GarviTor.Game.Instance().AchievementManager.GetTitleColor(strCurTitle);
        }
    }

    

    public void HandleEventOnUpdateCompletedInfo()
	{
	}
    
    //显示状态图片
    public void ShowOnlineState(string strState, string strName)
    {
    	//先把状态图片隐藏
    	if(canShowUI)
    	{
    		// The icon is hidden first so that a broadcast for a different name also hides this
    		// NPC's icon.
    		UIroot.SetActive(false);
	    	//如果是自己就显示
	    	if(strName == NPCName)
	    	{
	    		if(strState != string.Empty) 
	    		{
	    			picPlayerState.spriteName = strState;
	    			UIroot.SetActive(true);
	    		}
	    	}
    	}    
    }

	public void HandleEvnOnReceiveDoGreetResponse (int succeed, int count, int gold, string name)
	{
		// The all-done check below runs for any name, so the last greet unlocks every NPC that
		// receives the response.
		if(succeed == 1)
		{
			if(name == NPCName)
			{
				greeted = true;
				UIroot.SetActive(false);
				fDelayTime = 3f;
				NPCState.SetActive(false);
				// Greet effect spawns at FxPos; it is not destroyed here.
				GameObject.Instantiate(m_gGreetFx, FxPos.position, FxPos.rotation);
				canShowUI = true;
			}
			
			//如果所有的任务都完成,以后就给大家开放
			if(GarviTor.Game.Instance().DailyTaskManager.IsFinishDailyTask((uint)EDailyTask.TaskType_NpcGreet))
			{
				NPCState.SetActive(false);
	    		canShowUI = true;
	    		
	    		if(strPlayerState != string.Empty) 
	    		{
	    			picPlayerState.spriteName = strPlayerState;
	    			UIroot.SetActive(true);
	    		}
			}
		}
	}

	private void DelayShowState()
	{
		if(strPlayerState != string.Empty) 
		{
			picPlayerState.spriteName = strPlayerState;
			UIroot.SetActive(true);
		}
	}
    
	public void Hide()
	{
		// Hide and Show only switch layers; Show puts this object back on layer 11, the same layer
		// RayRecrive.Awake assigns.
		gameObject.layer = 12;
		transform.parent.gameObject.layer = 12;
		NPCState.layer = 12;
	}
	
	public void Show()
	{
		gameObject.layer = 11;
		transform.parent.gameObject.layer = 10;
		NPCState.layer = 0;
	}
}
