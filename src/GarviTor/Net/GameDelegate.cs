/*
 * Declares the network error codes, the achievement category and get-type enums, and the delegates
 * for connection and client events.
 */
namespace GarviTor.Net
{	
	public enum ErrorDef : ulong
	{
		NoError                       = 0,
		/// <summary>
		/// Failed is bit 31, or 2147483648. __StartUserd__ is 1, and the unassigned names after it
		/// count up from 2 for Login to 19 for SystemMsg.
		/// </summary>
		Failed                        = (1U<<31),
		__StartUserd__                = (1U << 0),
		Login,
		QuickLogin,
		ChangePassword,
		ChangeUserPassword,
		CreateNewAccount,
		NewHero,
		LoadScene,
		AddFriend,
		DelFriend,
		AddNuisance,
		DelNuisance,
		TipinfoExecute,
		ChatTargetNotOnline,
		ChatInBlackList,
		ReconnectLogin,
		QueryRedeemCode,
		Payment,
		SystemMsg,
		 __FORCE_DWORD__              = 0x7FFFFFFF,
	}
	
	public enum AchievementClassType
	{
		AchievementClassType_Task		 = 0x00, // 任务成就奖励成就
		AchievementClassType_Friend,			 // 社交成就
		AchievementClassType_YuLe,				 // 娱乐成就
		AchievementClassType_WorldEvent,		 // 世界事件成就
		AchievementClassType_TanSuo,			 // 探索成就
		/// <summary>
		/// All has value 5, after the five single categories at 0 to 4.
		/// </summary>
		AchievementClassType_All,				 // 所有类型
	}

	public enum AchievementGetType
	{
		AchievementGetType_Number = 0x00, // 数量成就
		AchievementGetType_Time,				 // 时间统计成就
		AchievementGetType_Get,				 // 获得成就
	}
	
	public delegate void Delegate_NetConnected();
	public delegate void Delegate_NetConnectError(string context);
	public delegate void Delegate_NetDisconnected();
	public delegate void NETCLIENT_EVENT(TcpClient client, object data, int nLength, byte[] packetData);
}
