// The game server stand-in, travel data: the scenes with an unlock cost (Data/sceneunlock.txt) and the carnival games (Data/mazes.txt).
using System;
using System.Collections.Generic;
using System.Globalization;
using GarviTor.Common;

namespace GarviTor.GameServer
{
    public class SceneUnlockDef
    {
        public uint SceneType;
        public string LevelName;
        public int Money;
        public int Gold;
        public string ItemGuid;
        public int ItemNum;
    }

    public partial class ServerData
    {
        private List<SceneUnlockDef> sceneUnlocks;
        private List<SMazeInfo> mazes;

        public List<SceneUnlockDef> SceneUnlocks
        {
            get
            {
                if (sceneUnlocks == null)
                {
                    sceneUnlocks = new List<SceneUnlockDef>();
                    foreach (string[] f in Records("sceneunlock.txt"))
                    {
                        SceneUnlockDef u = new SceneUnlockDef();
                        u.SceneType = uint.Parse(f[0], CultureInfo.InvariantCulture);
                        u.LevelName = f[1];
                        u.Money = int.Parse(f[2], CultureInfo.InvariantCulture);
                        u.Gold = int.Parse(f[3], CultureInfo.InvariantCulture);
                        u.ItemGuid = f[4];
                        u.ItemNum = int.Parse(f[5], CultureInfo.InvariantCulture);
                        sceneUnlocks.Add(u);
                    }
                }
                return sceneUnlocks;
            }
        }

        public List<SMazeInfo> Mazes
        {
            get
            {
                if (mazes == null)
                {
                    mazes = new List<SMazeInfo>();
                    foreach (string[] f in Records("mazes.txt"))
                    {
                        SMazeInfo m = new SMazeInfo();
                        m.nMazeID = uint.Parse(f[0], CultureInfo.InvariantCulture);
                        m.nMazeTypeID = uint.Parse(f[1], CultureInfo.InvariantCulture);
                        m.nCost = int.Parse(f[2], CultureInfo.InvariantCulture);
                        m.nReward = int.Parse(f[3], CultureInfo.InvariantCulture);
                        m.nTime = int.Parse(f[4], CultureInfo.InvariantCulture);
                        m.strDesc = f[5];
                        mazes.Add(m);
                    }
                }
                return mazes;
            }
        }
    }

    public partial class GameServer
    {
        /// <summary>
        /// How many of an item the account holds in its wallets (the unlock items of sceneunlock.txt).
        /// </summary>
        internal int ItemCount(Account account, string itemGuid)
        {
            int count = 0;
            foreach (List<WalletSlot> wallet in account.Wallets.Values)
            {
                foreach (WalletSlot slot in wallet)
                {
                    if (slot.Item.Guid == itemGuid)
                    {
                        count += (int)slot.Count;
                    }
                }
            }
            return count;
        }
    }
}
