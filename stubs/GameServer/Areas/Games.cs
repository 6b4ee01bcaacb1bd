// The game server stand-in, the carnival games, the tower, the slot machine and the mystery cube: results, coins, records for the rankings.
using System;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// Money a maze chest gives (MazeOpenChestRequest).
        /// </summary>
        public const int MazeChestMoney = 50;

        /// <summary>
        /// The mystery cube pays the stake on a face the light stops on times the face's number;
        /// face 7 pays nothing but gives two more runs.
        /// </summary>
        public static readonly int[] CubeFacePay = { 2, 2, 3, 3, 5, 10, 20, 0 };
        public const int CubeBonusFace = 7;

        /// <summary>
        /// Called by MazeCostRequest once the game is paid: its round begins.
        /// </summary>
        internal void BeginMazeRound(ClientSession session, SMazeInfo maze)
        {
            MazeRound round = new MazeRound();
            round.Maze = maze;
            session.MazeRound = round;
        }

        /// <summary>
        /// Maze.OnMazeDone: IntInt(maze id, 1 reached the exit / 0 caught or out of time), once a
        /// round. MazeGameDoneResponse: the result (escape maze: sort 1, the seconds taken; treasure
        /// maze: sort 2, the chests' money); a won round pays the game's reward and keeps the
        /// record on the ranking (the better of old and new).
        /// </summary>
        [Handles(NetPacketDef.MazeGameDoneRequest)]
        private void OnMazeGameDone(ClientSession session, SerialStream body)
        {
            NetPacket_IntInt request = new NetPacket_IntInt();
            request.OnRead(body);
            MazeRound round = session.MazeRound;
            if (session.Character == null || round == null || round.Maze.nMazeID != (uint)request.nFirst)
            {
                return;
            }
            session.MazeRound = null;
            bool won = request.nSecond != 0;
            bool treasure = round.Maze.nMazeTypeID == 200;
            uint sortID = treasure ? 2u : 1u;
            uint value = treasure ? (uint)round.ChestMoney : (uint)Math.Max(0, (DateTime.UtcNow - round.Started).TotalSeconds);

            uint old;
            bool hadRecord = RecordOf(sortID, 2, session.Character.strCharacterName, out old);
            if (won)
            {
                World.SetRecord(sortID, 2, session.Character.strCharacterName, value);
                session.Account.Money += round.Maze.nReward;
            }
            uint best;
            RecordOf(sortID, 2, session.Character.strCharacterName, out best);
            bool newRecord = won && (!hadRecord || best != old);

            SendGameResult(session, treasure ? "寻宝迷宫" : "逃生迷宫", best, value, newRecord, treasure ? (byte)1 : (byte)0,
                won, round.Maze.strDesc, won ? round.Maze.nReward : 0, sortID, 2);
            if (won)
            {
                SendRoleProperty(session);
            }
        }

        /// <summary>
        /// MazeGiftChest: Int(maze id), once a chest. The chest's money goes to the player and to the
        /// round's score (MazeOpenChestResponse Int(money), then the new balance).
        /// </summary>
        [Handles(NetPacketDef.MazeOpenChestRequest)]
        private void OnMazeOpenChest(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            MazeRound round = session.MazeRound;
            if (session.Character == null || round == null || round.Maze.nMazeID != (uint)request.nValue)
            {
                return;
            }
            round.ChestMoney += MazeChestMoney;
            session.Account.Money += MazeChestMoney;
            NetPacket_Int reply = new NetPacket_Int((ushort)NetPacketDef.MazeOpenChestResponse);
            reply.nValue = MazeChestMoney;
            session.Send(reply);
            SendRoleProperty(session);
        }

        /// <summary>
        /// UI_TongTian: Int(sort id). The same back: the client starts the timer.
        /// </summary>
        [Handles(NetPacketDef.TongTianBegin)]
        private void OnTongTianBegin(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            if (session.Character == null)
            {
                return;
            }
            NetPacket_Int reply = new NetPacket_Int((ushort)NetPacketDef.TongTianBegin);
            reply.nValue = request.nValue;
            session.Send(reply);
        }

        /// <summary>
        /// TongTianTaFinish: IntInt(sort id, seconds). The climb's time goes on the tower board
        /// (sort 5, child type 1) and MazeGameDoneResponse with sort id 5 shows it (the client stays
        /// in the tower).
        /// </summary>
        [Handles(NetPacketDef.TongTianFinish)]
        private void OnTongTianFinish(ClientSession session, SerialStream body)
        {
            NetPacket_IntInt request = new NetPacket_IntInt();
            request.OnRead(body);
            if (session.Character == null || request.nSecond < 0)
            {
                return;
            }
            string name = session.Character.strCharacterName;
            uint old;
            bool hadRecord = RecordOf(5, 1, name, out old);
            World.SetRecord(5, 1, name, (uint)request.nSecond);
            uint best;
            RecordOf(5, 1, name, out best);
            SendGameResult(session, "通天塔", best, (uint)request.nSecond, !hadRecord || best != old, 0, true, "登上通天塔", 0, 5, 1);
        }

        /// <summary>
        /// LHJSceneManage.OnBnStart: Int(stake). OnPlayLHJ IntInt(0, result index 0-26) with the
        /// stake taken (then the balance), or (1, 0) when the coins (the money) are short. Index 0 wins nothing, index
        /// n pays n times the stake when the round ends.
        /// </summary>
        [Handles(NetPacketDef.OnPlayLHJ)]
        private void OnPlayLHJ(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            Account account = session.Account;
            if (session.Character == null)
            {
                return;
            }
            NetPacket_IntInt reply = new NetPacket_IntInt((ushort)NetPacketDef.OnPlayLHJ);
            if (request.nValue <= 0 || account.Money < request.nValue)
            {
                reply.nFirst = 1;
                session.Send(reply);
                return;
            }
            int index = World.Draw(54);
            if (index < 0 || index >= 27)
            {
                index = 0;
            }
            account.Money -= request.nValue;
            session.PendingSlotWin = request.nValue * index;
            reply.nSecond = index;
            session.Send(reply);
            SendRoleProperty(session);
        }

        /// <summary>
        /// LHJSceneManage at the end of a round (the reels stopped): the win is paid; the new
        /// coin total (OnGetAllMoneyLHJ).
        /// </summary>
        [Handles(NetPacketDef.OnGetBonusLHJ)]
        private void OnGetBonusLHJ(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            PayPending(session, ref session.PendingSlotWin);
            SendCoins(session, NetPacketDef.OnGetAllMoneyLHJ);
        }

        /// <summary>
        /// SGJSceneManage.OnBnStart: SGJSendData(the stake on each of the 8 faces). Reply: [0] = 0
        /// with the stakes taken, then the faces the light stops on, ended by -1; [0] = 1 when the
        /// coins are short. The first stop is drawn from all faces; the bonus face adds two stops
        /// drawn from the others.
        /// </summary>
        [Handles(NetPacketDef.OnPlaySGJ)]
        private void OnPlaySGJ(ClientSession session, SerialStream body)
        {
            NetPacket_SGJSendData request = new NetPacket_SGJSendData();
            request.OnRead(body);
            Account account = session.Account;
            if (session.Character == null)
            {
                return;
            }
            int total = 0;
            foreach (int stake in request.nSendData)
            {
                total += Math.Max(0, stake);
            }
            NetPacket_SGJSendData reply = new NetPacket_SGJSendData((ushort)NetPacketDef.OnPlaySGJ);
            for (int i = 1; i < reply.nSendData.Length; i++)
            {
                reply.nSendData[i] = -1;
            }
            if (total == 0 || account.Money < total)
            {
                reply.nSendData[0] = 1;
                session.Send(reply);
                return;
            }
            account.Money -= total;
            int win = 0;
            int stops = 1;
            for (int n = 0; n < stops; n++)
            {
                int face = World.Draw(n == 0 ? SGJFaces : CubeBonusFace);
                if (face < 0 || face >= SGJFaces)
                {
                    break;
                }
                reply.nSendData[1 + n] = face;
                win += Math.Max(0, request.nSendData[face]) * CubeFacePay[face];
                if (n == 0 && face == CubeBonusFace)
                {
                    stops = 3;
                }
            }
            session.PendingCubeWin = win;
            session.Send(reply);
            SendRoleProperty(session);
        }

        private const int SGJFaces = 8;

        /// <summary>
        /// SGJSceneManage at the end of a round: the win is paid; the new coin total
        /// (OnGetAllMoneySGJ).
        /// </summary>
        [Handles(NetPacketDef.OnGetBonusSGJ)]
        private void OnGetBonusSGJ(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            PayPending(session, ref session.PendingCubeWin);
            SendCoins(session, NetPacketDef.OnGetAllMoneySGJ);
        }

        private void PayPending(ClientSession session, ref int pending)
        {
            int win = pending;
            pending = 0;
            if (win > 0)
            {
                session.Account.Money += win;
                SendRoleProperty(session);
            }
        }

        private void SendCoins(ClientSession session, NetPacketDef id)
        {
            NetPacket_Int coins = new NetPacket_Int((ushort)id);
            coins.nValue = session.Account.Money;
            session.Send(coins);
        }

        private bool RecordOf(uint sortID, byte childType, string name, out uint value)
        {
            value = 0;
            SortDef def = World.Data.Sorts.Find(s => s.SortID == sortID && s.ChildType == childType);
            if (def == null)
            {
                return false;
            }
            foreach (var row in World.Board(def))
            {
                if (string.Equals(row.Key.Character.strCharacterName, name, StringComparison.OrdinalIgnoreCase))
                {
                    value = row.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// MazeGameDoneResponse (NetPaket_SortResultInfo; the client has no writer for it): the
        /// result screen's values in the order the client reads them.
        /// </summary>
        private void SendGameResult(ClientSession session, string title, uint best, uint current, bool newRecord, byte noteType,
            bool won, string description, int money, uint sortID, byte childType)
        {
            SerialStream s = Wire.NewBody().Str(title).Int((int)best).Int((int)current).Byte(newRecord ? (byte)1 : (byte)0)
                .Byte(noteType).Str(string.Empty).Byte(0).Byte(won ? (byte)1 : (byte)0).Str(description ?? string.Empty)
                .Int(money).Int((int)sortID).Byte(childType);
            session.Send(NetPacketDef.MazeGameDoneResponse, s);
        }
    }
}
