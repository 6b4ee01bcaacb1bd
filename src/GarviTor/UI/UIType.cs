/*
 * Enumerates each UI page or panel kind by its implicit ordinal, and declares a callback type that
 * takes no arguments for confirming a delete.
 */
using UnityEngine;

namespace GarviTor.UI
{
	//should add type of page end of this enum
	public enum UIType
	{
		/// <summary>
		/// UIT_LoginCtrl is 0 and each later member is one greater than the one before, so
		/// inserting a member shifts the value of every member after it.
		/// </summary>
		UIT_LoginCtrl,
		UIT_RegisterCtrl,
		UIT_MessageBoxCtrl,
		UIT_MessageBoxCtrl3D,  // MessageBox just for cave..in this message we will fix the position 
		UIT_MainMenuCtrl,
		UIT_ChatRoom_Invitation,
		UIT_RedMessage,
		UIT_GetSystemMessage,
		UIT_GetItem,
		UIT_GetMessage,
		UIT_MazeTime,
		UIT_MissionComplete,
		UIT_Sway,
		UIT_ChatRoom_SelectPlayer,
		UIT_LoginTask,

		UIT_MessageBoxCtrl3D_1,
		UIT_MessageBoxCtrl3D_2,
		UIT_MessageBoxCtrl3D_3,
		UIT_MessageBoxCtrl3D_4,
		UIT_RunnerStatus,
		UIT_Carnival,
		UIT_GameResult,

		UIT_Wallet,
		UIT_Sort,
		UIT_SortChild,
		UIT_SortInfo,
		UIT_Mission,

		UIT_FriendInfo,
		UIT_MessageInfo,

		UIT_ViewBoard,
		UIT_Runner_Pause,
		UIT_Maid,

		UIT_TongTian,
		UIT_TongTianTime,
		UIT_ItemDetail,

		UIT_TOFBEnter,
		UIT_SortSingle,
		UIT_TOFBStatus,
		UIT_TOFBGameResult,
		UIT_RunnerLoading,
		UIT_TOFBCampConfirm,
		UIT_TOFBGetBuffer,
		UIT_TOFBFightFailed,

		UIT_MazeGuid_1,
		UIT_MazeGuid_2,
		UIT_TOFB_Pause,
		UIT_CanivalGame_Pause,
		UIT_SwayStatus,
		UIT_TOFBGameFinish,

		UIT_HoloMap_Shop,
		UIT_HoloMap_Square,
		UIT_HoloMap_Canival,
		UIT_ChatRoomPause,
		UIT_ConfirmDelete,
		UIT_MoreFriend,
		UIT_DiscForMoreFriend,
		UIT_FriendMessage,

		UIT_TOFBBossModeEnter,
		UIT_MazeGuid_3,
		UIT_CazyMazeGameResult,
		UIT_EnterChatRoom,

		UIT_Achievement,
		UIT_AchieveComplete,
		UIT_AchieveInfo,
		UIT_CinemaPause,
		UIT_CinemaEntrance,
		UIT_Title,
		UIT_ShopFrontPage,
		UIT_ShopRoom,

		UIT_CinemaCtrl,
		UIT_ResetCamera,
		UIT_Cinema_Invitation,
		UIT_Cinema_SelectPlayer,
		UIT_Cinema_WiFiWarning,
		UIT_Cinema_MoviePreview,
		UIT_Options,
		UIT_DownloadOptions,
		UIT_CinemaExit,
		UIT_CinemaSelectSite,
		UIT_PrivateCinemaCtrl,
		UIT_SelectLocalMovie,

		UIT_SelectBirthday,
		UIT_SydeNoEnter,
		UIT_SelectHome,
		UIT_ContinuePlayMovie,
		UIT_PrivateCinemaSelectSite,
		UIT_OtherPlayerInfo,
		UIT_SelectMovieType,

		/// <summary>
		/// UIT_Unknown stays last, so its value equals the number of page types declared before it.
		/// </summary>
		UIT_Unknown,
	}

	/// <summary>
	/// Takes no arguments and returns nothing, so any data a handler needs must come from its own
	/// captured state.
	/// </summary>
	public delegate void Delegate_ConfirmDelete();
}
