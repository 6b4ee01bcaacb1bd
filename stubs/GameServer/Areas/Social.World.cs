// The game server stand-in, social area state: friends, friend requests, mail (voice messages, friend requests, notices), the owner's voice and the chat rooms.
using System;
using System.Collections.Generic;

namespace GarviTor.GameServer
{
    /// <summary>
    /// One mail in an inbox, as NetPacket_MailList carries it. Type "1" is a voice message (Msg =
    /// the voice file's address), "0" a friend request, "SystemAward" a system award (Profile.cs), "2"
    /// anything else (a notice).
    /// </summary>
    public class Mail
    {
        public long ID;
        public string Type = "2";
        public string Title = string.Empty;
        public string Msg = string.Empty;
        public string Sender = string.Empty;
        public byte SenderSex;
        public string SenderIcon = string.Empty;
        public string SenderImageUrl = string.Empty;
        public bool Read;
        public ulong Time;
    }

    public partial class Account
    {
        /// <summary>
        /// Character names of the friends, as they were created.
        /// </summary>
        public List<string> Friends = new List<string>();

        /// <summary>
        /// Character names this account asked to be friends and that have not answered yet.
        /// </summary>
        public List<string> AskedFriends = new List<string>();

        /// <summary>
        /// The inbox, oldest first.
        /// </summary>
        public List<Mail> Mails = new List<Mail>();

        /// <summary>
        /// The owner's own recording for visitors of the house (VoiceChat type 2), "" when none.
        /// </summary>
        public string OwnerVoiceUrl = string.Empty;

        public bool IsFriend(string characterName)
        {
            return Friends.Exists(f => string.Equals(f, characterName, StringComparison.OrdinalIgnoreCase));
        }
    }

    /// <summary>
    /// A chat room: a dynamic scene with one seat besides its owner's.
    /// </summary>
    public class ChatRoomState
    {
        public const int Capacity = 2;

        public int Number;

        public string SceneName
        {
            get { return "DynamicScene_ChatRoom_" + Number; }
        }

        /// <summary>
        /// The World scene key the room's people are shown under.
        /// </summary>
        public string Key
        {
            get { return "chatroom:" + Number; }
        }
    }

    public partial class World
    {
        /// <summary>
        /// Mails per page of the inbox (UI_Message shows four) and of a friend's messages.
        /// </summary>
        public const int MailPageSize = 4;

        /// <summary>
        /// The client's chat-room scene ids run from 100000 (GameSceneType.ChatRoom_DynamicScene).
        /// </summary>
        public const uint ChatRoomSceneBase = 100000;

        private long nextMailID = 1;
        private int nextChatRoom = 1;
        private readonly Dictionary<int, ChatRoomState> chatRooms = new Dictionary<int, ChatRoomState>();

        public Mail AddMail(Account to, string type, string title, string msg, Account from)
        {
            Mail mail = new Mail();
            mail.ID = nextMailID++;
            mail.Type = type;
            mail.Title = title ?? string.Empty;
            mail.Msg = msg ?? string.Empty;
            if (from != null && from.Character != null)
            {
                mail.Sender = from.Character.strCharacterName;
                mail.SenderSex = (byte)from.Character.nSexTypeID;
                mail.SenderIcon = from.Character.strIcon ?? string.Empty;
                mail.SenderImageUrl = from.Character.strImageUrl ?? string.Empty;
            }
            mail.Time = Wire.UnixSeconds();
            to.Mails.Add(mail);
            return mail;
        }

        public ChatRoomState NewChatRoom()
        {
            ChatRoomState room = new ChatRoomState();
            room.Number = nextChatRoom++;
            chatRooms[room.Number] = room;
            return room;
        }

        /// <summary>
        /// Players in the room and those sent there whose level is still loading.
        /// </summary>
        public int ChatRoomCount(ChatRoomState room)
        {
            int count = 0;
            foreach (Account account in Accounts)
            {
                if (account.Session != null && (account.Session.Scene == room.Key || account.Session.PendingScene == room.Key))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>
        /// The chat room a scene key names, or null.
        /// </summary>
        public ChatRoomState ChatRoomOf(string sceneKey)
        {
            if (sceneKey == null || !sceneKey.StartsWith("chatroom:"))
            {
                return null;
            }
            ChatRoomState room;
            chatRooms.TryGetValue(int.Parse(sceneKey.Substring("chatroom:".Length)), out room);
            return room;
        }
    }
}
