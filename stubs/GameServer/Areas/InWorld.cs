// The game server stand-in, being in the world: the house maid's dress (401), greeting a character (384) and the treasure chests (410, 411).
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// AddChiefSaidServant / NormalScene: String(house owner, lower case). Reply 402 with the
        /// owner's maid; nothing for an owner who does not exist.
        /// </summary>
        [Handles(NetPacketDef.SaidServantGetDressInfoRequest)]
        private void OnMaidDress(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            Account owner = World.FindAccountByCharacter(request.strValue);
            if (owner == null)
            {
                return;
            }
            NetPacket_CharacterInfo reply = new NetPacket_CharacterInfo((ushort)NetPacketDef.SaidServantGetDressInfoResponse);
            reply.characterInfo = Wire.Copy(World.MaidOf(owner));
            session.Send(reply);
        }

        /// <summary>
        /// NPCProcessor: String(name of the character greeted). A greeting of a character that
        /// exists, is not the sender and was not greeted today counts for the greet daily task
        /// (CountDailyTask: DoDailyTask reply, the task's gold at its count). Reply 385
        /// IntIntIntString, read as 1 counted / 0 refused, greetings today, name, gold given.
        /// </summary>
        [Handles(NetPacketDef.GreetDoRequest)]
        private void OnGreet(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            Account account = session.Account;
            if (account == null || account.Character == null)
            {
                return;
            }
            string name = request.strValue ?? string.Empty;
            Account target = World.FindAccountByCharacter(name);
            bool ok = target != null && target != account && CountDailyTask(session, World.GreetTaskID, name);
            // Every greeting of another character counts for the "greet" achievements.
            if (target != null && target != account)
            {
                AchievementEvent(session, "greet");
            }
            List<string> names;
            account.DailyTaskNames.TryGetValue(World.GreetTaskID, out names);
            int count = names != null ? names.Count : 0;
            DailyTaskDef task = World.Data.DailyTasks.Find(t => t.ID == World.GreetTaskID);
            int gold = ok && task != null && count == task.Count ? (int)task.Gold : 0;
            session.Send(NetPacketDef.GreetDoResponse, Wire.NewBody().Int(ok ? 1 : 0).Int(count).Str(name).Int(gold));
        }

        /// <summary>
        /// ActiveBox: the chests not yet opened in the sender's scene, each as 409 IntInt(1,
        /// position).
        /// </summary>
        [Handles(NetPacketDef.ActiveAskAllBox)]
        private void OnAskAllBox(ClientSession session, SerialStream body)
        {
            string scene = session.Scene ?? session.PendingScene;
            if (scene == null)
            {
                return;
            }
            HashSet<int> opened = World.OpenedBoxes(scene);
            for (int i = 0; i < World.ActiveBoxCount; i++)
            {
                if (!opened.Contains(i))
                {
                    session.Send(NetPacketDef.ActiveRefreshBox, Wire.NewBody().Int(1).Int(i));
                }
            }
        }

        /// <summary>
        /// ActiveBoxGift: Int(position). A chest still there is opened: everyone in the scene gets
        /// 409 IntInt(0, position), the opener gets the money. A chest already opened gives nothing.
        /// </summary>
        [Handles(NetPacketDef.ActiveBoxOpen)]
        private void OnBoxOpen(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            string scene = session.Scene;
            if (scene == null || session.Account == null || request.nValue < 0 || request.nValue >= World.ActiveBoxCount)
            {
                return;
            }
            if (!World.OpenedBoxes(scene).Add(request.nValue))
            {
                return;
            }
            foreach (ClientSession other in World.InScene(scene))
            {
                other.Send(NetPacketDef.ActiveRefreshBox, Wire.NewBody().Int(0).Int(request.nValue));
            }
            session.Account.Money += World.ActiveBoxMoney;
            SendRoleProperty(session);
        }
    }
}
