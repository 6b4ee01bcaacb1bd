namespace GarviTor.Net
{
	/// <summary>
	/// Net packet def.
	/// </summary>
	internal enum NetPacketDef : ushort
	{
		/// <summary>
		/// Each code goes out as a 16-bit value and must match the peer's numbering exactly. A
		/// member without an initializer is the previous value plus one. Inserting, removing or
		/// reordering one therefore shifts every later code up to the next pinned value. Zero stays
		/// Reserved, so an unset field never reads as a real packet.
		/// </summary>
		Reserved								= 0,		

		#region system common
		/// <summary>
		/// MergedPacket is pinned to 1 and the members after it count up from there. For example,
		/// DownloadFile is 2, Error is 9, Ping is 10 and AwardNotifyToken is 18.
		/// </summary>
		MergedPacket							= 1,		// Mutlti packet

		DownloadFile,										// Download file 			root/n/version.xml
															//							root/v//full/*.size
															//							root/v//full/*.size
															// 							root/embed/dual/*.file
															// 							root/embed/single/*.file

		GameMasterLogin,
		GameMasterCommand,

		// authenticaion
		QueryAuthInfo,										// Query auth infomation
		VerifyVersion,
		AddGameServer,										// Add game server
		ListGameServer,										// Query all game servers

		// common error
		Error,

		Ping,

		PaymentSucceeded,
		UpdateAuthToken,
		UpdatePeymentOrderId,
		AppleInAppPurchase,
		GoogleInAppBilling,
		UpdatePeymentOrderId2,
		/// <summary>
		/// ListGameServer2 is a separate code, 17, and ListGameServer keeps 8. Renaming either does
		/// not merge them.
		/// </summary>
		ListGameServer2,										// Query all game servers
		AwardNotifyToken,
		
		/// <summary>
		/// TranslateNetPacket is pinned to 31, which leaves 19 to 30 free. Up to twelve new system
		/// codes can follow AwardNotifyToken without moving anything. A thirteenth would also land
		/// on 31, and C# accepts duplicate enum values, so the clash would compile silently.
		/// </summary>
		TranslateNetPacket						= 31,	// C2S	// 封包的包裹. sn代表前一个的子包. 
		#endregion

		#region login module
		/// <summary>
		/// __SystemID pins 32, so QuickLoginServer is 33 and LoginServer is 34. Every implicit code
		/// from here to the next pinned value counts on from that.
		/// </summary>
		__SystemID										= 32,		// 32
		QuickLoginServer,
		LoginServer,
		BindUserPassword,
		ChangePassword,
		CreateNewAccount,
		StartGame,

		
		NewHero,										// C2S	// 角色接入创建
		LoadHero,										// S2C	// 加载主公
        SynchSubject,                                   // S2C
		EnableSubject,									// C2S	// 开按钮(是否已经开启)
		DeleteSubject,									// C2S	// 删除主体
		
		EnterScene,										// C2S  // 进入绝对现实的场景
		PlayerEnterScene,								// S2C  // 主公进入场景

		QueryUnit,                                      // C2S  // 问一个单位.
		QueryAllUnit,                                   // C2S  // 问全部单位

		DeleteUnit,										// C2S  // 删除一个单位
		LoadPlayer,										// S2C
		LoadPopulace,									// S2C
		LoadBuddy,										// S2C	//	加载武将
		LoadBattlePlayer,								// S2C

		SynchPlayer,									// S2C
		SynchPlayersItems,								// S2C
		SynchPlayersBuddies,							// S2C
		SynchPlayersBuddiesItems,						// S2C
		SynchMessage,									// C2S	// 手动同步

		SynchBuddy,
		HireBuddy,											// C2S
		FireBuddy,											// C2S
		ResortBuddy,										// C2S

		WalletAskPage,										// ask for slot page     
		WalletSlotCount,									// slot count            
		WalletSlotChanged,									// slot changed          
		WalletSlotNumber,									// slot number           
		WalletSortMerge,									// sort&merge item       
		WalletRemoveSlot,									// remove item           
		WalletSynchClient,									// Synchronize all slots 
		WalletQuerySlot,									// Query slot category   
		WalletUseGoods,										// Use goods
		TreasureWalletUpdateLastSecs,
		TreasureWalletUpdate,
		ComposeGems,
		InlayGem,											//镶嵌宝石
		ForgeMagicEquip,									//锻造魔器
		EquipDigHole,										//装备加孔
		EquipAdvanced,										//装备进阶
		EquipData,											//装备身上的信息
		AwardItemsShowTip,									//獎勵的道具顯示
		WalletReOrder,										//背包道具付禮
		WalletBackpackAdd,									//背包道具增加
		
		TouchFunction,										//點擊讀條的按扭
		BuyGoods,
		

		MissionAccept,										//接受任务
		MissionDelete,
		MissionComplete,
		MissionAwardGoods,
		HideUIMissionAccept,								//隐藏接任务界面
		
		HomeFuncEvent,										//点击家园面板处罚
		FeedChicken,										//喂鸡事件
		FarmfieldPlant,										//农田种植
		FarmfieldRiped,										//农田种子成熟
		FarmfieldHarvest,									//农田收获
		FarmfieldExpand,									//农田扩大
		FarmfieldUpLevel,									//农田平反
		StealPlant,											//偷菜
		PlantBeStolen,										//农田被偷了
		FriendFarmData,										//好友菜地数据
		FriendChickenState,									//好友鸡状态
		FeedChickenOpened,									//喂鸡界面已经点开
		CemeteryOpened,										//墓圖已經點開
		FindMyGodness,										//找神女

		TimerSecs,                                      // 计时器时间            
		TimePoolSpeedUp,                                // 提速时间池(S2C：请添加时间池对应字符串提示) 
		HomeCemeteryStr,								//请求墓志铭（修改坟墓状态）
		HomeCemeteryInt,								//请求设置坟墓状态


		#endregion

		#region Battle
		MoveTo,											// 移动
		TransmitTo,										// 传送

		StartBattleCopy,								// 进入副本 (Player --> Buddy1, Buddy2, Buddy3 [Player], Pet)
		SweepBattleCopy,								//扫荡
		BattleSimulation,
		SynchBattleSchedule,							// 战斗进度 Server->Client
		SynchSingleData,								// 单一数值的同步

		SynchBuddyLevel,								//同步武将等级
		SynchBuddyExp,									//同步武将经验
		SynchEquipExterior,								//同步装备的外观
		SynchBattleAward,								//同步祈统战斗掉落物品

		SwitchScene,									// 切换场景
		SwitchSceneOther,								// 切换场景 门口
		SwitchSceneByGlobal,							// Switch scene

		SocietyAddFriend,
		SocietyDelFriend,
		SocietyAddNuisance,
		SocietyDelNuisance,
		UpdateSociety,									//社交 -> 玩家存到社交列表时使用

		LoginAward,										//登陆奖励

		FeedNextDinner,									//喂食下一顿
		FlushDinner,									//刷新饭
		ExchangeDinner,									//兑换

		BuddyRankAward,									//提交武将置换角色

		BuddyRankUp,									//升阶梯

		NextHellroad,									//下一条冥路
		ExchangeHellroad,								//增加风水值

		SamsaraTowerMove,								//登天塔移动位置

		SkylampBlown,									//吹灯
		SkylampDouble,									//加倍
		SkylampFlipcard,								//翻牌
		SkylampSynchCard,								//同步牌是否有1000

		FriendBattleFlush,								//刷新好友	
		FriendBattleStart,								//开始好友PK
		FriendBattleSynch,								//同步好友PK战报
		FriendBattleAssist,								//招募营火助阵武将

		YearnHometown,									//想念家乡

		TipinfoAdd,										//请求添加私信
		TipinfoExecute,									//请求执行列表
		TipinfoQueryMailList,							//请求查询指定名单的私信列表
		TipinfoQueryMailInfo,
		TipinfoQueryFriendMail,							//查询好友的未读私信数和时间
		TipinfoReadMail, 								//查看一封私信
		TipinfoFriendRead,								//读完私信后更新主界面上的未读私信数

		AccumulateExpGather,							//收获修为
		AccumulateExpOdd,								//查看还剩余多少分钟

		AthleticsRecord,								//查询竞技场排名 信息
		AthleticsForward,								//展望与获取信息
		AthleticsChallenge,								//竞技场挑战
		AthleticsCooldown,								//竞技场冷却时间清除
		AthleticsAddCount,								//竞技场挑战次数增加
		AthleticsHistory,								//竞技场历史战绩
		AthleticsAward,									//竞技场领取排名奖励
		AthleticsTopList,								//竞技场排行榜单
		AthleticsTopListAward,							//竞技场每日排行榜奖励领取
		BuyStamina,										//购买体力
		QuickBuyEquipment,								//快速购买装备

		Notice,											//通知跑马灯消息
		SynchHeroState_Add,								//同步服务器添加英雄状态
		SynchHeroState_ChageCount,							//同步英雄回合状态改变
		SynchHeroState_TimeOver,							//英雄状态结束
		ReconnectServer,										//重连服务器
		TopList,											//同步排行榜信息

		Guild_Create, //创建师门
		Guild_Info,  //师门信息
		Guild_List,  //师门列表
		Guild_ApplicantList,  //申请人列表
		Guild_MemberList,  //师门成员列表
		Guild_Leave,  //退出师门
		Guild_Expel,  //驱逐师门成员
		Guild_BeExpeled,  //被驱逐成员收到
		Guild_Dismiss,  //解散师门
		Guild_Apply,  //申请加入师门
		Guild_ApplicantAdded,  //申请人被添加
		Guild_CancelApply,		//撤销申请
		Guild_ApplicantCanceled,	//申请加入的人取消了申请
		Guild_AgreeApplicant,  //同意申请人
		Guild_DenyApplicant,  //拒绝申请人
		Guild_ApplyDenied,  //申请被拒绝
		Guild_MemberJoin,  //新成员加入
		Guild_Lev,  //同步师门等级
		Guild_Exp,  //同步师门经验
		Guild_Rank,  //同步师门排名
		Guild_MemberLevChange,  //师门成员等级更新
		Guild_MemberOnlineChange,  //师门成员在线状态更新
		Guild_MemberContributionChange, //师门成员贡献更新
		Guild_MemberPositionChange,  //师门成员职位更新
		Guild_MyConsumeContribution,  //请求使用(庄严师门)贡献值
		Guild_MyBit,   //请求使用(庄严师门)菩提
		Guild_ChangePosition, //改变师门成员职位
		Guild_Abdicate,  //师门长退位让贤
		Guild_Announcement,  //发布师门告示
		Guild_ForbidApply,  //同步师门禁止申请状态
		Guild_CeremonyJoin,  //参与祭炼
		Guild_CeremonyCallMonster,  //呼唤祭炼异兽
		Guild_CeremonyEnd,	//祭炼异兽战斗结果
		Guild_Lottery,  //师门抽卡
		Guild_Contribute,  //同步师门本次贡献
		Guild_SavingContribution,	//存储师门贡献值
		Guild_ClearTime,  //清除师门升级cd
		Guild_Meterial,  //同步师门升级材料
		Guild_SkillLev,  //同步师门技能等级
		Guild_SkillExp,  //同步师门技能经验
		Guild_SureUp,  //确认升级技能或师门等级

		//抢魂相关
		RobSoul_Flush,   //发起刷新
		RobSoul_Fight,  //开始战斗
		RobSoul_FlushInfo,  //刷新信息
		RobSoul_Add,  //增加挑战魔除魂次数
		RobSoul_FightFail,  //增加挑战FAIL结果
		RobSoul_Start,  //开始抢魂
		RobSoul_Award,  //排行奖励
		RobSoul_FlushChallenge,  //刷新挑战名单
		RobSoul_FlushFight,//刷新挑战次数

		RedeemCode_Submit,  //兑换礼包码

		GlobalBoss_Start,  //开始世界BOSS
		GlobalBoss_EnterScene,  //进入副本
		GlobalBoss_Info,  //BOSS信息
		GlobalBoss_Add,  //增加BOSS挑战次数
		GlobalBoss_SelfAdd,  //自身攻击BOSS
		GlobalBoss_Award,  //领取排行奖励
		GlobalBoss_Guild,  //师门信息
		GlobalBoss_RankDamage,  //排名伤害
		GlobalBoss_RankName,  //排名名字
		GlobalBoss_RankUnit,  //排名单位
		GlobalBoss_TopRankUp,  //上条
		GlobalBoss_Damages,  //伤害量
		GlobalBoss_MyRankList,	//获取我排名列表
		GlobalBoss_Revive,  //复活
		GlobalBoss_LeaveScene,  //离开副本
		GlobalBoss_Circle,  //同步战斗回合
		GlobalBoss_Life,  //同步血量
		GlobalBoss_Visible,	//同步隐身
		GlobalBoss_Shell,  //同步护盾
		GlobalBoss_OtherRevive, //世界BOSS外围复活

		SynchPlayerGuildName,	//同步师门名字

		AwardLevelGift,  //领取每日礼包

		MissionDaily_FlushAll,  //刷新（接）全部任务
		MissionDaily_FlushSingle,  //刷新（接）单个任务
		MissionDaily_Award,  //领取任务奖励

		PlayBattleRecord,  //回放战斗记录

		//千里斩将
		Match1V1_Entered,  //服务器告知客户端进入千里斩将
		Match1V1_Gold,  //千里斩将刷新当前押注
		Match1V1_QueryTeam,  //查询敌方队伍
		Match1V1_QueryRecord,  //查看练将战绩
		Match1V1_AnteUp,  //投注
		Match1V1_StepChanged,  //单元格信息改变

		FamousConnect,    //请求交杯
		FamousChange,    //请求转换
		FamousUpdate,    //卸下和穿戴物品
		FamousUpdateServer,     //服务器通知
		FamousVisit,       //请求走访
		SynFamousVisitTime,       //同步走访时间
		SynFamousVisitData,       //请求走访数据
		SynFamousSkill,       //同步技能

		EnterBattleScene,                                //进入战斗场景
		EnterNextBattleScene,                                //进入下一场战斗场景
		LeaveBattleScene,								//离开战斗场景

		EnterWorldBoss,                                  //世界boss战斗
		EnterJJC_NpcRival,								//竞技场Boss
		EnterJJC_HeroRival,								//竞技场玩家对手
		EnterTimePrision,								//时间监牢
		QueryBattleSceneData,                            //请求战斗场景数据
		CompleteBattleScene,                             //完成战斗场景

		Battle_CastSkill,                                //释放技能
		Battle_CastSkill_S,                                //释放技能(技能锁)
		Battle_CastSkill_Player,                         //主动技能
		Battle_CastXPSkill,                        //奇门技能释放
		Battle_SkillAttack,                                //伤害
		Battle_XPSkillAttack,                                //奇门伤害
		Battle_RoleDead,                                //判生
		Battle_Revive,                                //复活
		Battle_Life,                                    //血量
		Battle_WorldBossRoleNotDead,					//世界boss复活
		Battle_ShowTransDoor,                            //传送门
		Battle_CompleteResult,                            //战斗结束
		Battle_PhaseEnd,								//阶段结束
		Battle_Failed,									//战斗失败
		Battle_ResultAward,                                //单个结算奖励
		Battle_JJCCompleteResult,						//竞技场完成结果
		Battle_AddBuff,                                //施加效果
		Battle_BuffCount,                                //效果计数
		Battle_SucState,                                //效果成功


		Battle_FlashMonster,							//闪炸单位
		Battle_SynchLifeMana,							//其他人状态为死亡
		Battle_Ready,				// 战斗准备完成
		Battle_TriggerSceneArea,					//进入战斗场景碰撞检测
	
		SkillShortcutKey, //技能快捷方式
		SkillLearn,  //学习技能
		SkillUpLevel,  //技能升级
		SkillAttach,  //技能绑定（技能经验书）
		SkillSetPassive, //设置被动技能
		SkillSetXP,		//奇门技能修改
		SkillSetFamous,  //特危名将技能修改

		PetEggHatch,  //孵蛋
		Pet_AddPet,  //增加一个宠物
		SynchPet,  //同步宠物
		/// <summary>
		/// Members ending in an underscore still take a code each. Deleting one renumbers every
		/// later code up to the 512 block.
		/// </summary>
		Pet_GobbleUp_,  //一键吞噬($2保留)
		Pet_Carry_,  //携带($2保留)
		Pet_CancelCarry_,  //取消携带($2保留)
		SynchPlayerPet,  //同步玩家出战宠物
		Pet_ResetAtt_,  //培养($2保留)
		Pet_OpenAcupoint_,  //打开穴位($2保留)
		Pet_GatherInternalDan_,  //内丹采集($2保留)
		Pet_InlayInternalDan_,  //镶嵌内丹($2保留)
		Pet_PickInternalDan_,  //取下内丹($2保留)

		LandReward, //每日领地奖励

		SynLandRewardNum,//同步每日领地奖励次数

		DayRewardGetSuccess,//每日首胜奖励领取成功
		GetStamina,	//点开领取体力面板
		SynStaminaStart,//同步开始体力
		SynGetRewardFlg,//同步VIP和月卡领取状态
		SynGodLevelandExp,//同步法宝等级和经验
		OriginalSpirit,	//请求开始元灵升级
		OriginalSpiritOk,//元灵升完级通知

		GameActivity,//游戏活动

		NewbieActivity_ChargeReturn,//登入新手活动充值数据

		NewbieActivity_BuyGoods,// 新手活动 购买道具

		NewbieActivity_TimeLast,//新手活动 只能获取确认就算完成

		NewbieActivity_ChargeAllRecord,// 充值全服数据
		NewbieActivity_ChargeSingleRecord,// 充值个人数据


		ShootSun_Shoot,			//射日
		ShootSun_AwardGift,		//射日活动领奖
		ShootSun_Info,			//射日后服务器返回的信息
		ShootSun_AllRecord,		//射日全服记录
		ShootSun_SingleRecord,	//射日个人记录
		ShootSun_TopList,		//射日排行榜

			//时间监牢
		TimePrision_Attack,  //攻击监牢怪
		TimePrision_AttackRandom,  //攻击随机监牢怪
		TimePrision_Reset,  //重置监牢到新一天
		TimePrision_HistoryHighest,  //历史时间监牢最高层数
		TimePrision_DayHighest,  //当天时间监牢最高层数
		TimePrision_CompleteFloor,  //监牢层数完成
		TimePrision_TopList,  //监牢排行榜
		TimePrision_ExtraBuff,  //监牢附加buff
		NewbieComic,//开始新手战斗漫画
		EnterActivityBattle,//进入活动战斗
		EnterRandSceneBattle,//进入随机遭遇战斗
		RandSceneNpcCoordinate,//随机遭遇中，创建随机尔的NPC

		Fashion,//开通时装
		SynchPlayerFashion,//新增加时装使用状态

		NextOnlineAward,//在线礼包

		VoiceChat,//语音聊天房间
		VoiceChatRequestData,//请求语音聊天的玩家数据

		StoreVersion,				//请求服务器端的版本号
		StorePage,					//请求服务器端的页面数量
		StoreGoods,					//请求服务器端页面商店的商品ID
		StoreAll,					//请求下载商店数据
		StoreBuy,					//请求服务器反馈购买
		StoreAskPageGoods,			//请求某个页面的商品

		
		//create player
		CreateNewCharacter,
		GetCharacterInfo,
		ModifyCharacterInfo,
		SynCharacterMoveAttribute,
		SynCharacterMoveInfo,
		LoadNPC,
		GetPlayerSelfInfo,
		SelPlayerBirthDay,
		GetPlayerSelHomeInfo,
		SelPlayerHome,
		GetOtherPlayerInfo,
		SynCharacterAction,
		//create player


		EnterSquare,				//进入1F广场

		EnterLastScene,				// 请求加载上次选择的场景

		SceneLoadSuccessful, //场景加载完成

		#region DailyTask//日程任务
		AskDailyTask,//玩家进入UI询问日程任务列表
		InsertDailyTask,//添加一个(全部)日程任务
		DoDailyTask,//执行一个日程任务
		ResetDailyTask,//重置日常任务
		#endregion
		#region Public House//公共房屋
		/// <summary>
		/// Request and response codes sit next to each other here, so each response is its request
		/// plus one. Putting another entry between them changes that.
		/// </summary>
		HouseInfoRequest,//请求房屋信息
		HouseInfoResponse,//房屋信息回复

		RolePropertyRequest,//请求用户属性
		RolePropertyResponse,//用户属性回复
		EnterRandomHouseRequest,//请求进入一个随机房间
		#endregion

		#region Social//社交
		SyncSocietyRequest,//向服务器请求同步 好友或黑名单
		SyncSocietyResponse,//服务器返回好友或黑名单
		#endregion
		#region GreetTime//问候时间
		GreetTimeRequest,
		GreetTimeResponse,
		GreetDoRequest,
		GreetDoResponse,
		#endregion

		#region LandRewardAdd//双倍领地奖励
		LandRewardAddRequest,
		LandRewardAddResponse,
		LandRewardAddRefreshData,
		LandRewardAddGetRewardRequest,
		LandRewardAddGetRewardResponse,
		#endregion

		#region NTP
		SycnServerTimeRequest,
		SycnServerTimeResponse,
		#endregion
		
		#region MAZE
		EnterMazeRequest,
		EnterMazeResponse,
		MazeGameDoneRequest,
		MazeGameDoneResponse,
		MazeCostRequest,
		MazeCostResponse,

		MazeOpenChestRequest,
		MazeOpenChestResponse,
		#endregion
		
		#region dress
		SaidServantGetDressInfoRequest,
		SaidServantGetDressInfoResponse,
		HostGetDressInfoRequest,
		HostGetDressInfoResponse,
		SaidServantChangeDressRequest,
		SaidServantChangeDressResponse,
		#endregion

		#region Finish DJS
		FinishDaJiangShi,
		#endregion

		GetCreateRoleDressInfo,

		ActiveRefreshBox,
		ActiveAskAllBox,
		ActiveBoxOpen,

		Disconnect,               //断开连接

		AskOwnerVoiceUrl,         //访问每个玩家的顶讯语音留言
		#region 香走软禁

		TearOfFamousBrandRequest,//请求用户信息
		TearOfFamousBrandResponse,//请求用户信息返回
		TearOfFamousBrandFocusRequest,//请求用户开始专注
		TearOfFamousBrandFocusResponse,//请求用户开始专注返回
		TearOfFamousBrandFocusCancelRequest,//请求用户取消专注
		TearOfFamousBrandFocusCancelResponse,//请求用户取消专注返回
		TearOfFamousBrandFinishRequest,//请求用户专注完成
		TearOfFamousBrandBossModeFinishRequest,//请求用户在专注模式里专注完成
		TearOfFamousBrandFinishResponse,//请求用户专注完成返回

		TOFBActivityStart,//活动开始
		TOFBActivityBoardcastPlayerInfo,//活动广播玩家信息
		TOFBActivityPlayerEnter,//玩家进入香走软禁
		TOFBActivityPlayerExitHouse,//玩家退出帮间
		TOFBActivityCampChanged,//玩家阵营改变
		TOFBActivityGenerateChest,//产生宝物
		TOFBActivityOpenChest,//打开宝物
		TOFBActivityDetroyChest,//宝物损坏
		TOFBActivityTearPlayer,//拆毁玩家
		TOFBActivityMatchStop,//停止比赛
		TOFBActivityHouseStateChange,//帮间状态改变
		TOFBActivityMatchCoolDown,//开始比赛冷却
		TOFBActivityIsOpen,//活动是否开启
		TOFBActivityRefreshCampPlayerCount,//刷新阵营人数
		TOFBActivityRequestHouseState,//请求帮间状态
		TOFBActivityRequestRoleAndHouseState,//请求角色和帮间状态
		TOFBActivityRequestPlayerHistory,//请求玩家历史战绩
		TOFBActivityNoEnoughPlayer,//人数不足
		TOFBActivityMatchOver,//比赛结束
		TOFBActivityIsPlayerInActivity,//玩家是否在活动中
		TOFBActivityBossModeIsOpen,//香走boss士气高昂是否开启了活动
		TOFBActivityBossModePlayerEnter,//士气高昂活动中玩家进入
		TOFBActivityBossModeNoEnoughPlayer,//士气高昂活动中没有足够的玩家
		TOFBActivityBossModeHouseStateChange,//士气高昂活动中房间状态改变
		TOFBActivityBossModeMatchCoolDown,//士气高昂整个房间在开始比赛冷却
		TOFBActivityBossModeMatchStop,//士气高昂活动中停止比赛
		TOFBActivityBossModeActivityStop,//士气高昂活动中活动停止
		TOFBActivityBossModeRequestHouseState,//士气高昂活动中请求房间状态
		TOFBActivityBossModeTearPlayer,//士气高昂活动中拆毁玩家
		#endregion
		#region Chat Room
		ChatRoomGetOnlinePlayerInfo,//聊天室获取在线玩家信息
		ChatRoomGetOnlineFriendInfo,//聊天室获取在线好友信息
		ChatRoomEnterScene,//聊天室进入场景
		ChatRoomInvite,//聊天室邀请
		ChatRoomResponseInvite,//聊天室回复邀请
		ChatRoomGetPlayerSuitInfo,//获取玩家服装信息
		ChatRoomGetInvitePlayerSuitInfo,//获取玩家服装信息
		#endregion
		#region Scene Open
		/// <summary>
		/// SceneOpenListRequest is pinned to 512. Every implicit code from 33 up to
		/// ChatRoomGetInvitePlayerSuitInfo must stay below it, or one of them would share this
		/// code. Inserting above this line moves only the codes between the insertion point and
		/// 512, not those from 512 on.
		/// </summary>
		SceneOpenListRequest					= 512,//请求开启场景列表
		SceneOpenListResponse,//返回开启场景列表
		RefreshSceneOpen,//刷新开启的系列场景(table:scene_open_type)
		#endregion
		#region 物品奖励
		/// <summary>
		/// Numbering counts on from 512 here. SceneOpenListResponse is 513, RefreshSceneOpen 514
		/// and ItemInfoRequest 515, so an insertion anywhere below shifts every code down to
		/// MAX_ID.
		/// </summary>
		ItemInfoRequest, 		//请求物品信息
		ItemInfoResponse,		//返给客户端物品信息
		#endregion




		#region Sort 
		SortList,				//请求排行榜（单个类型）信息(type)，默认一个人战
		SortInfo,				//返回排行榜信息
		TongTianBegin,			//开始考验
		TongTianFinish,			//考验完成
		SortRun, 				//请求排行
		SortSingleList, 		//请求单个服装上榜的记录
		SortHistoryList, 		//请求上ajax
		UploadSelfPhoto,		//单人战考验拍照
		#endregion

		
		#region Achievement 成就
		SynchAchievement,		//成就进度
		FinishAchievement,		//成就完成
		SynchChengHao,			//同步称号
		AddChengHao,			//新添称号
		SelChengHao,			//请求获得列表
		SelChengHaoRt,			//请求结果

		AskMedalList,			//请求勋章列表

		SynLastAchieve,			//发送最后一个成就ID给服务器做统计
		
		
		SynPlayerTitle,			//发送当前标题ID给服务器，应用在聊天室
		#endregion

		#region Cinema电影院
		GetFriendInfo,
		GetIsChiefPlayerFriend, //检查好友是否是掌门

		OnPlayLHJ,              //同步发送(扰断器游戏一次)
		OnGetBonusLHJ, 		    //断扰器游戏结果,得到显示的数值
		OnGetAllMoneyLHJ, 		//断扰器游戏全部获得的分数
		OnPlaySGJ,              //奔跑器游戏一次
		OnGetBonusSGJ,          //逃亡器游戏游戏结果,得到显示的数值
		OnGetAllMoneySGJ,       //逃亡器游戏全部获得的分数	
		SendRunnerDate,			//发送逃亡器设置信息
		GetMovieInfo,		//获取电影信息
		EnterCinema, 			//进入电影院
		ExitCinema,				//离开电影院
		StartPlayMovie,		//开始播放电影
		CinemaInvite,			//电影院邀请
		CinemaResponseInvite,	//电影院回复邀请
		CinemaGetInvitePlayerSuitInfo,		//电影院获取被邀请者服装信息
		CinemaGetPlayerSuitInfo,	//电影院获取玩家服装信息
		GetAdMovieInfo,			//获取电影列表
		RePlayOnReturn,			//广告片回来之后再次播放电影
		GetMoviePreview,			//获得电影预览

		#endregion


		#region Shop
		ShopInfoRequest,		//请求服务器物品的表
		ShopInfoResponse,		//反馈物品信息

		ShopGoodsClothesInfoRequest,//请求服饰信息
		ShopGoodsClothesInfoResponse,//反馈服饰信息
		ChangeCharacterClothesRequest,//改变角色服装
		ChangeCharacterElementColorRequest,//改变角色服装要素颜色
		#endregion

		#region SydeNo
		EnterDmmGameRequest,
		DmmReceiveSeleRequest,	 //选择目标
		DmmReceiveAttackRequest, //接收攻击信号
		DmmReceiveLockPosRequest,//锁定坐标

		//广播的
		DmmPAttackMessage,
		DmmAttackMessage,
		DmmChangeModelMessage,
		DmmChangeGameStateMessage,
		DmmLockPosMessage,
		DmmTargetDieMessage,
		DmmChangeGroup,
		DmmSelectArray,
		DmmPlayerCountChange,
		#endregion

		GetShopCharacterAnimation,//获取角色动画
		Ping2_TimeInfo,
		Ping3_DJS_Hp,
		Ping4_DJS_Score,


		/// <summary>
		/// Adding new codes between TestPerformance and MAX_ID is the one place where only MAX_ID
		/// changes value. Any pinned or counted value above 65535 does not fit the ushort base and
		/// fails to compile.
		/// </summary>
		TestPerformance,               //降低帧率
		/// <summary>
		/// MAX_ID must stay last, as one more than TestPerformance. It is greater than every code
		/// only while the block before 512 stays below 512.
		/// </summary>
		MAX_ID
		#endregion
	}

	public enum NetState
	{
		/// <summary>
		/// NetState_Invalid is zero, so a field never assigned reads as invalid rather than as any
		/// live connection state.
		/// </summary>
		NetState_Invalid = 0,
		NetState_Accept,
		NetState_Connect,
		NetState_Disconnect,
	}
}
