namespace GarviTor
{
    /// <summary>
    /// Codes of the name-tag tearing activity as the server sends them.
    /// </summary>
    public class LogicDefine
    {
        /// <summary>
        /// TofbPlayerInfo.uCampID: 0 red, 1 blue. Boss is only shown on the camp confirmation,
        /// for the red player of the boss mode.
        /// </summary>
        public enum TOFBCamp
        {
            ETC_Red = 0,
            ETC_Blue = 1,
            ETC_Boss = 2,
        }

        /// <summary>
        /// State code of a house (arena): preparing, waiting for players or the start, match
        /// running, confirming, match ended.
        /// </summary>
        public enum TOFBGameStatus
        {
            ETGS_Prepare = 0,
            ETGS_Waiting = 1,
            ETGS_Racing = 2,
            ETGS_Confirm = 3,
            ETGS_Ending = 4,
        }
    }
}
