// The game server stand-in, daily login reward: the days an account has claimed this month and the day it last claimed.
using System;
using GarviTor.Common;

namespace GarviTor.GameServer
{
    public partial class Account
    {
        /// <summary>
        /// Login gifts taken so far (the client lights this many cells; 24 is the whole month).
        /// </summary>
        public uint LoginDays;

        /// <summary>
        /// The day the last login gift was taken (null: never).
        /// </summary>
        public DateTime? LoginGiftTakenOn;

        public bool LoginGiftTakenToday
        {
            get { return LoginGiftTakenOn == DateTime.Today; }
        }
    }

    public partial class ClientSession
    {
        /// <summary>
        /// The month's login-reward data was pushed in this session (once, on the first level loaded).
        /// </summary>
        public bool LandRewardPushed;
    }

    public partial class World
    {
        public const int LoginRewardDays = 24;

        /// <summary>
        /// The month's login gifts: day i (1..24) gives 100*i coins, every sixth day 10*i gold instead.
        /// </summary>
        public static LandRewardItemInfo LoginReward(int day)
        {
            LandRewardItemInfo item = new LandRewardItemInfo();
            item.nItemIndex = (uint)day;
            item.nGiftID = (uint)day;
            item.nVisualType = 0;
            item.nMoney = day % 6 == 0 ? 0 : 100 * day;
            item.nGold = day % 6 == 0 ? 10 * day : 0;
            item.strIconName = string.Empty;
            item.strItemName = string.Empty;
            return item;
        }
    }
}
