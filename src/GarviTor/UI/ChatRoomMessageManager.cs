/*
 * Two enums name which player or friend list is shown and how it changes.
 */
namespace GarviTor.UI
{
	public enum ListType
	{
		ChatRoom_SelectPlayer,
		ChatRoom_SelectFriend,

		Friend,
		FriendMessage,
		Cinema_SelectPlayer,
		Cinema_SelectFriend,

		Unknown,
	}

	public enum ListUpdateType
	{
		OpenList,
		PreviousPage,
		NextPage,
		UpDate,
		Delete,

		Unknown,
	}
}
