// The game server stand-in, fight-undead shooter (level JNH_DaJiangShi_001): health and score during a round, the result at its end.
using GarviTor.Manager;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// Sort id of the shooter's result (MessageProcessor hands sort 6 to MnGameManager.GetEndState).
        /// </summary>
        public const int ShooterSortID = 6;

        static bool InShooter(ClientSession session)
        {
            return session.Character != null && session.Character.nSceneID == (uint)GameSceneType.GameFightUnDead;
        }

        /// <summary>
        /// Int(health after a hit). Kept for the round; no reply.
        /// </summary>
        [Handles(NetPacketDef.Ping3_DJS_Hp)]
        private void OnShooterHp(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            if (InShooter(session))
            {
                session.Account.ShooterHp = request.nValue;
            }
        }

        /// <summary>
        /// Int(score after a kill). Kept for the round; no reply.
        /// </summary>
        [Handles(NetPacketDef.Ping4_DJS_Score)]
        private void OnShooterScore(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            if (InShooter(session))
            {
                session.Account.ShooterScore = request.nValue;
            }
        }

        /// <summary>
        /// IntInt(score, -): the round is over. The best score is kept, and the result goes back
        /// as MazeGameDoneResponse with sort id 6: the score, the best score, whether it is a new
        /// best, and won = the player was still alive by the last reported health (which then
        /// starts over for the next round). Outside the shooter level the packet is ignored.
        /// A new best also goes on board 6/0, the one the result's ranking asks for.
        /// </summary>
        [Handles(NetPacketDef.FinishDaJiangShi)]
        private void OnFinishShooter(ClientSession session, SerialStream body)
        {
            NetPacket_IntInt request = new NetPacket_IntInt();
            request.OnRead(body);
            if (!InShooter(session))
            {
                return;
            }
            Account account = session.Account;
            int score = request.nFirst < 0 ? 0 : request.nFirst;
            bool best = score > account.ShooterBest;
            if (best)
            {
                account.ShooterBest = score;
                World.SetRecord(ShooterSortID, 0, session.Character.strCharacterName, (uint)score);
            }
            bool alive = account.ShooterHp != 0;
            account.ShooterHp = -1;

            SerialStream reply = Wire.NewBody()
                .Str("生化危机")
                .Int(account.ShooterBest)
                .Int(score)
                .Byte((byte)(best ? 1 : 0))
                .Byte(1)
                .Str("历史最高分")
                .Byte(0)
                .Byte((byte)(alive ? 1 : 0))
                .Str(alive ? "消灭僵尸, 完成任务" : "被僵尸打败了")
                .Int(0)
                .Int(ShooterSortID)
                .Byte(0);
            session.Send(NetPacketDef.MazeGameDoneResponse, reply);
        }
    }
}
