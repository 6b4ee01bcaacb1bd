/*
 * Sends a friend request for FriendName on click, skipping an empty name.
 */
using UnityEngine;
using GarviTor.Manager;

namespace GarviTor.UI.Event
{
    /// <summary>
    /// 请求加服务器好友.
    /// </summary>
    public class UIMakeFriend : MonoBehaviour
    {
        private string friendName = string.Empty;

        public string FriendName
        {
            get
            {
                return friendName;
            }
            set
            {
                friendName = value;
            }
        }

        void OnClick()
        {
            // Only the empty string is skipped; a null name still reaches RequestMakeFriend.
            if (FriendName != string.Empty)
            {
				Game.Instance().CharacterManager.RequestMakeFriend(friendName);
            }
        }
    }
}
