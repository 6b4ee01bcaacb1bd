// The game server stand-in: its in-memory state (accounts, characters, who is in which scene), computed from what clients send.
using System;
using System.Collections.Generic;
using GarviTor.Common;

namespace GarviTor.GameServer
{
    /// <summary>
    /// One registered account and what belongs to it. The character is null until the client
    /// creates one.
    /// </summary>
    public partial class Account
    {
        public string Name;
        public string Password;
        public CharacterInfo Character;
        public int Money;
        public int Gold;

        /// <summary>
        /// Given with EnterLastScene; the client sends it back with ReconnectServer.
        /// </summary>
        public string ReconnectGuid = string.Empty;

        /// <summary>
        /// Level names the holo map shows unlocked (SceneOpenListResponse).
        /// </summary>
        public List<string> OpenScenes = new List<string>();

        /// <summary>
        /// Daily task id -> names of the characters greeted/claimed today.
        /// </summary>
        public Dictionary<uint, List<string>> DailyTaskNames = new Dictionary<uint, List<string>>();

        /// <summary>
        /// The day DailyTaskNames counts (a new day starts it again).
        /// </summary>
        public DateTime DailyTaskDay = DateTime.Today;

        /// <summary>
        /// Achievement id -> time it was got (Unix seconds); absent = not got.
        /// </summary>
        public Dictionary<uint, ulong> Achieved = new Dictionary<uint, ulong>();

        /// <summary>
        /// The session logged in as this account, null when offline.
        /// </summary>
        public ClientSession Session;
    }

    public partial class World
    {
        private readonly Dictionary<string, Account> accounts = new Dictionary<string, Account>();
        private readonly Dictionary<string, List<ClientSession>> scenes = new Dictionary<string, List<ClientSession>>();
        private uint nextCharacterID = 10001;
        private readonly Random random = new Random();

        public World(ServerData data)
        {
            Data = data;
        }

        public ServerData Data { get; private set; }

        public Random Random
        {
            get { return random; }
        }

        public IEnumerable<Account> Accounts
        {
            get { return accounts.Values; }
        }

        /// <summary>
        /// Account names are matched exactly, as typed.
        /// </summary>
        public Account FindAccount(string name)
        {
            Account account;
            accounts.TryGetValue(name ?? string.Empty, out account);
            return account;
        }

        public Account AddAccount(string name, string password)
        {
            Account account = new Account();
            account.Name = name;
            account.Password = password;
            account.Money = Data.StartMoney;
            account.Gold = Data.StartGold;
            account.OpenScenes.AddRange(Data.OpenScenes);
            accounts[name] = account;
            return account;
        }

        /// <summary>
        /// Character names are matched without case (the client lower-cases house owners).
        /// </summary>
        public Account FindAccountByCharacter(string characterName)
        {
            if (string.IsNullOrEmpty(characterName))
            {
                return null;
            }
            foreach (Account account in accounts.Values)
            {
                if (account.Character != null && string.Equals(account.Character.strCharacterName, characterName, StringComparison.OrdinalIgnoreCase))
                {
                    return account;
                }
            }
            return null;
        }

        public uint NewCharacterID()
        {
            return nextCharacterID++;
        }

        // ---- scenes ----

        public static string PublicSceneKey(uint sceneType)
        {
            return "scene:" + sceneType;
        }

        public static string HouseSceneKey(string owner)
        {
            return "house:" + (owner ?? string.Empty).ToLowerInvariant();
        }

        /// <summary>
        /// The scene a character's saved place names: its owner's house or a public scene.
        /// </summary>
        public static string SceneKeyOf(CharacterInfo c)
        {
            if (IsHouseScene(c.nSceneID))
            {
                string owner = string.IsNullOrEmpty(c.strScenePossession) ? c.strCharacterName : c.strScenePossession;
                return HouseSceneKey(owner);
            }
            return PublicSceneKey(c.nSceneID);
        }

        /// <summary>
        /// The client's house range (GameSceneManager.IsHouseScene): HomeBoy1 1 .. HomeGirl5 55.
        /// </summary>
        public static bool IsHouseScene(uint sceneID)
        {
            return sceneID >= 1 && sceneID <= 55;
        }

        /// <summary>
        /// The sessions shown in a scene (a copy).
        /// </summary>
        public List<ClientSession> InScene(string key)
        {
            List<ClientSession> list;
            if (key == null || !scenes.TryGetValue(key, out list))
            {
                return new List<ClientSession>();
            }
            return new List<ClientSession>(list);
        }

        internal void AddToScene(string key, ClientSession session)
        {
            List<ClientSession> list;
            if (!scenes.TryGetValue(key, out list))
            {
                list = new List<ClientSession>();
                scenes[key] = list;
            }
            if (!list.Contains(session))
            {
                list.Add(session);
            }
            session.Scene = key;
        }

        internal void RemoveFromScene(ClientSession session)
        {
            List<ClientSession> list;
            if (session.Scene != null && scenes.TryGetValue(session.Scene, out list))
            {
                list.Remove(session);
                if (list.Count == 0)
                {
                    scenes.Remove(session.Scene);
                }
            }
            session.Scene = null;
        }
    }
}
