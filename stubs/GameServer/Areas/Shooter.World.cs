// The game server stand-in, fight-undead shooter: a player's round (health and score as the client reports them) and best score.
namespace GarviTor.GameServer
{
    public partial class Account
    {
        /// <summary>
        /// The health the shooter last reported (Ping3_DJS_Hp); -1 before the first hit of a round.
        /// </summary>
        public int ShooterHp = -1;

        /// <summary>
        /// The score the shooter last reported (Ping4_DJS_Score, after each kill).
        /// </summary>
        public int ShooterScore;

        /// <summary>
        /// The best finished score (FinishDaJiangShi), shown as the record at the end of a round.
        /// </summary>
        public int ShooterBest;
    }
}
