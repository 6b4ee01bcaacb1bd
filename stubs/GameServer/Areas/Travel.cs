// The game server stand-in, travel: unlocking holo-map scenes, the unlock items, the carnival games and their cost, the host of a visited house.
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// Called by SwitchScene before the character moves: a scene with an unlock cost
        /// (Data/sceneunlock.txt) that the account has not opened is opened now when the account
        /// can pay it (RefreshSceneOpen, then the new balance); false, with the reason as a
        /// system message, when it cannot.
        /// </summary>
        internal bool OpenSceneForSwitch(ClientSession session, uint sceneType)
        {
            SceneUnlockDef unlock = World.Data.SceneUnlocks.Find(u => u.SceneType == sceneType);
            Account account = session.Account;
            if (unlock == null || account.OpenScenes.Contains(unlock.LevelName))
            {
                return true;
            }
            if (account.Money < unlock.Money || account.Gold < unlock.Gold
                || (unlock.ItemNum > 0 && ItemCount(account, unlock.ItemGuid) < unlock.ItemNum))
            {
                SendError(session, ErrorDef.SystemMsg, "开启条件未达成");
                return false;
            }
            account.Money -= unlock.Money;
            account.Gold -= unlock.Gold;
            account.OpenScenes.Add(unlock.LevelName);

            SerialStream open = Wire.NewBody().Str(unlock.LevelName);
            session.Send(NetPacketDef.RefreshSceneOpen, open);
            SendRoleProperty(session);
            return true;
        }

        /// <summary>
        /// CtrlSquare asks how many of a scene's unlock item the player holds: IntString(count,
        /// guid).
        /// </summary>
        [Handles(NetPacketDef.ItemInfoRequest)]
        private void OnItemInfo(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            if (session.Account == null)
            {
                return;
            }
            NetPacket_IntString reply = new NetPacket_IntString((ushort)NetPacketDef.ItemInfoResponse);
            reply.nValue = ItemCount(session.Account, request.strValue);
            reply.strValue = request.strValue;
            session.Send(reply);
        }

        /// <summary>
        /// CarnivalDoor: Int(family). The games of that family (EnterMazeResponse), which the
        /// client shows in the carnival screen; a door of no family gets a system message.
        /// </summary>
        [Handles(NetPacketDef.EnterMazeRequest)]
        private void OnEnterMaze(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            if (session.Character == null)
            {
                return;
            }
            NetPacket_EnterMazeResponse reply = new NetPacket_EnterMazeResponse((ushort)NetPacketDef.EnterMazeResponse);
            reply.arrayMazeInfo.AddRange(World.Data.Mazes.FindAll(m => m.nMazeTypeID == (uint)request.nValue));
            if (reply.arrayMazeInfo.Count == 0)
            {
                SendError(session, ErrorDef.SystemMsg, "该游戏暂未开放");
                return;
            }
            session.Send(reply);
        }

        /// <summary>
        /// UIGotoCarnivalGame: Int(maze id). MazeCostResponse IntIntInt(result, maze id or error,
        /// money left): the cost is taken from the money and the client enters the game's level;
        /// result 0 with 1 = not enough money, 2 = no such game.
        /// </summary>
        [Handles(NetPacketDef.MazeCostRequest)]
        private void OnMazeCost(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            Account account = session.Account;
            if (session.Character == null)
            {
                return;
            }
            SMazeInfo maze = World.Data.Mazes.Find(m => m.nMazeID == (uint)request.nValue);
            NetPacket_IntIntInt reply = new NetPacket_IntIntInt((ushort)NetPacketDef.MazeCostResponse);
            if (maze == null)
            {
                reply.nSecond = 2;
            }
            else if (account.Money < maze.nCost)
            {
                reply.nSecond = 1;
            }
            else
            {
                account.Money -= maze.nCost;
                BeginMazeRound(session, maze);
                reply.nFirst = 1;
                reply.nSecond = (int)maze.nMazeID;
            }
            reply.nThird = account.Money;
            session.Send(reply);
            if (reply.nFirst != 0)
            {
                SendRoleProperty(session);
            }
        }

        /// <summary>
        /// NormalScene in another player's house: String(owner, lower-cased). The owner's
        /// character (HostGetDressInfoResponse), shown as the host; nothing for an unknown owner.
        /// </summary>
        [Handles(NetPacketDef.HostGetDressInfoRequest)]
        private void OnHostDressInfo(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            Account owner = World.FindAccountByCharacter(request.strValue);
            if (session.Character == null || owner == null)
            {
                return;
            }
            NetPacket_CharacterInfo reply = new NetPacket_CharacterInfo((ushort)NetPacketDef.HostGetDressInfoResponse);
            reply.characterInfo = Wire.Copy(owner.Character);
            session.Send(reply);
        }
    }
}
