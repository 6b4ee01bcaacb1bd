// The game server stand-in, the carnival games, the tower, the slot machine and the mystery cube: the round a player is in.
using System;
using System.Collections.Generic;
using GarviTor.Common;

namespace GarviTor.GameServer
{
    /// <summary>
    /// A paid maze game under way: which one, since when, the money its chests gave.
    /// </summary>
    public class MazeRound
    {
        public SMazeInfo Maze;
        public DateTime Started = DateTime.UtcNow;
        public int ChestMoney;
    }

    public partial class ClientSession
    {
        /// <summary>
        /// The maze game paid for last (MazeCostRequest), until it is reported done.
        /// </summary>
        public MazeRound MazeRound { get; internal set; }

        /// <summary>
        /// Slot machine / mystery cube: what the round under way pays once the client reports it ended.
        /// </summary>
        internal int PendingSlotWin;
        internal int PendingCubeWin;
    }

    public partial class World
    {
        /// <summary>
        /// Draws the server takes before random ones: the slot machine's result index (0-26), the
        /// mystery cube's stops (faces 0-7, one draw per stop; a draw of -1 ends the stops). For tests.
        /// </summary>
        public readonly Queue<int> GameDraws = new Queue<int>();

        internal int Draw(int maxExclusive)
        {
            lock (GameDraws)
            {
                if (GameDraws.Count > 0)
                {
                    return GameDraws.Dequeue();
                }
            }
            lock (random)
            {
                return random.Next(maxExclusive);
            }
        }
    }
}
