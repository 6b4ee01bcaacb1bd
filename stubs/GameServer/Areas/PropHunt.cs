// The game server stand-in, the prop-hunt round (躲猫猫, SydeNo): entering a round, roles, forms, locked places,
// shots, hits, deaths, the player count and the round's end.
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// NPCController / MouseLook_Old F3: the player joins the waiting round (a hunter when it has
        /// none, else a hider) and is sent there: SwitchSceneOther with its place and "DmmScene_<n>".
        /// The round's state follows once its level is up (the clock).
        /// </summary>
        [Handles(NetPacketDef.EnterDmmGameRequest)]
        private void OnDmmEnter(ClientSession session, SerialStream body)
        {
            CharacterInfo c = session.Character;
            if (c == null)
            {
                return;
            }
            World.DmmTick = DmmClock;
            DmmRound old = World.DmmRoundOf(c.strCharacterName);
            if (old != null)
            {
                ExitDmm(old, old.Find(c.strCharacterName));
            }
            DmmRound round = World.OpenDmmRound();
            World.JoinDmm(round, session.Account, false, -1);
            UnityEngine.Vector3 place = World.DmmPlace(round.Members.Count - 1);

            LeaveScene(session);
            c.nSceneID = round.SceneType;
            c.strScenePossession = string.Empty;
            c.bResetPos = true;
            c.fPosX = place.x;
            c.fPosY = place.y;
            c.fPosZ = place.z;
            session.PendingScene = round.Key;
            NetPacket_IntIntIntString move = new NetPacket_IntIntIntString((ushort)NetPacketDef.SwitchSceneOther);
            move.nFirst = (int)Math.Round(place.x * 10);
            move.nSecond = (int)Math.Round(place.y * 10);
            move.nThird = (int)Math.Round(place.z * 10);
            move.strValue = round.SceneName;
            session.Send(move);
        }

        /// <summary>
        /// The prop menu: a hider in play takes one of the offered forms while the round runs; all
        /// players see it (DmmChangeModelMessage name/form, the sender too: it changes on the echo).
        /// </summary>
        [Handles(NetPacketDef.DmmReceiveSeleRequest)]
        private void OnDmmSelect(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            DmmRound round;
            DmmMember self = DmmMemberOf(session, out round);
            if (self == null || self.Node.GroupN != World.DmmHider || (round.State != World.DmmReady && round.State != World.DmmStart)
                || Array.IndexOf(World.DmmForms, request.nValue) < 0)
            {
                return;
            }
            self.Node.Type = (SydeNoCharacterProperty.CharacterType)request.nValue;
            DmmSend(round, s => true, NetPacketDef.DmmChangeModelMessage, () => Wire.NewBody().Int(request.nValue).Str(self.Name));
        }

        /// <summary>
        /// A hunter's shot (String target, "" for none) while the hunters seek.
        /// </summary>
        [Handles(NetPacketDef.DmmReceiveAttackRequest)]
        private void OnDmmAttack(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            DmmRound round;
            DmmMember self = DmmMemberOf(session, out round);
            if (self != null)
            {
                DmmShoot(round, self, request.strValue ?? string.Empty);
            }
        }

        /// <summary>
        /// A hider in a prop form locks (1) or frees (0) its place; the others are told
        /// (DmmLockPosMessage name/value).
        /// </summary>
        [Handles(NetPacketDef.DmmReceiveLockPosRequest)]
        private void OnDmmLock(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            DmmRound round;
            DmmMember self = DmmMemberOf(session, out round);
            if (self == null || self.Node.GroupN != World.DmmHider || (int)self.Node.Type < 2)
            {
                return;
            }
            self.Node.IsLock = request.nValue == 1;
            DmmSend(round, s => s != session, NetPacketDef.DmmLockPosMessage, () => Wire.NewBody().Int(request.nValue).Str(self.Name));
        }

        /// <summary>
        /// Test and console set-up: a player the server holds shoots at a target (by name) in its round.
        /// </summary>
        public void DmmShot(string shooter, string target)
        {
            lock (World)
            {
                DmmRound round = World.DmmRoundOf(shooter);
                if (round != null)
                {
                    DmmShoot(round, round.Find(shooter), target);
                }
            }
        }

        /// <summary>
        /// A shot counts only from a hunter while the hunters seek. The others see it
        /// (DmmAttackMessage shooter/target; the shooter showed it itself). A hider in play that is
        /// hit loses hit points and is told by whom (DmmPAttackMessage shooter/hit points left); at 0
        /// it is out (DmmTargetDieMessage to all, it becomes an observer) and the groups and the count
        /// go to all; the last hider out ends the round.
        /// </summary>
        private void DmmShoot(DmmRound round, DmmMember self, string targetName)
        {
            if (self.Node.GroupN != World.DmmHunter || round.State != World.DmmStart)
            {
                return;
            }
            DmmMember target = round.Find(targetName);
            if (target == null || target.Node.GroupN != World.DmmHider)
            {
                targetName = string.Empty;
                target = null;
            }
            DmmSend(round, s => s != self.Session, NetPacketDef.DmmAttackMessage, () => Wire.NewBody().Str(self.Name).Str(targetName));
            if (target == null)
            {
                return;
            }
            target.Node.Hp = Math.Max(0, target.Node.Hp - World.DmmDamage);
            if (target.Session != null && target.Synced)
            {
                target.Session.Send(NetPacketDef.DmmPAttackMessage, Wire.NewBody().Int(target.Node.Hp).Str(self.Name));
            }
            if (target.Node.Hp > 0)
            {
                return;
            }
            target.Node.GroupN = World.DmmObserver;
            target.Node.Type = SydeNoCharacterProperty.CharacterType.Observer;
            target.Node.IsLock = false;
            DmmSend(round, s => true, NetPacketDef.DmmTargetDieMessage, () => Wire.NewBody().Str(target.Name));
            DmmSend(round, s => true, NetPacketDef.DmmChangeGroup, () => DmmGroups(round));
            DmmCount(round, target.Name);
            if (round.Count(World.DmmHider) == 0)
            {
                SetDmmState(round, World.DmmEnd, World.DmmEndSeconds);
            }
        }

        /// <summary>
        /// Every 0.1 s: players gone from the round's level leave it; a player whose level is up is shown
        /// the players the server holds, and a little later gets the round (groups, forms, state,
        /// count; a hider while hiding its forms); a round with a hunter and a hider starts once its
        /// hiders have the round; hiding ends in seeking, seeking
        /// (time up) in the end, and the end closes the round.
        /// </summary>
        private void DmmClock(DmmRound round)
        {
            foreach (DmmMember m in round.Members.FindAll(x => !x.Bot))
            {
                ClientSession s = m.Session;
                if (s == null || (s.Scene != round.Key && s.PendingScene != round.Key))
                {
                    ExitDmm(round, m);
                }
            }
            if (!World.DmmRounds.Contains(round))
            {
                return;
            }
            DateTime now = DateTime.UtcNow;
            foreach (DmmMember m in round.Members.FindAll(x => !x.Bot && !x.Synced && x.Session.Scene == round.Key))
            {
                if (!m.InLevel.HasValue)
                {
                    m.InLevel = now;
                    foreach (DmmMember bot in round.Members.FindAll(x => x.Bot))
                    {
                        CharacterInfo b = bot.Account.Character;
                        m.Session.Send(NetPacketDef.PlayerEnterScene, Wire.NewBody().Str(round.Key).Core(b).Bool(true).Bool(false).Str(b.strTitle));
                    }
                }
                else if ((now - m.InLevel.Value).TotalSeconds >= World.DmmSyncSeconds)
                {
                    DmmSync(round, m);
                }
            }
            bool due = round.StateEnds.HasValue && now >= round.StateEnds.Value;
            if (round.State == World.DmmNone && round.Count(World.DmmHunter) > 0 && round.Count(World.DmmHider) > 0
                && round.Members.Exists(m => m.Synced) && !round.Members.Exists(m => !m.Bot && !m.Synced && m.Node.GroupN == World.DmmHider))
            {
                SetDmmState(round, World.DmmReady, World.DmmHideSeconds);
                foreach (DmmMember m in round.Members.FindAll(x => x.Synced && x.Node.GroupN == World.DmmHider))
                {
                    SendForms(m.Session);
                }
            }
            else if (due && round.State == World.DmmReady)
            {
                SetDmmState(round, World.DmmStart, World.DmmSeekSeconds);
            }
            else if (due && round.State == World.DmmStart)
            {
                SetDmmState(round, World.DmmEnd, World.DmmEndSeconds);
            }
            else if (due && round.State == World.DmmEnd)
            {
                World.RemoveDmmRound(round);
            }
        }

        private void DmmSync(DmmRound round, DmmMember member)
        {
            ClientSession session = member.Session;
            member.Synced = true;
            DmmSend(round, s => true, NetPacketDef.DmmChangeGroup, () => DmmGroups(round));
            foreach (DmmMember m in round.Members.FindAll(x => (int)x.Node.Type >= 2))
            {
                session.Send(NetPacketDef.DmmChangeModelMessage, Wire.NewBody().Int((int)m.Node.Type).Str(m.Name));
            }
            session.Send(NetPacketDef.DmmChangeGameStateMessage, Wire.NewBody().Int(round.State));
            DmmCount(round, member.Name);
            if (round.State == World.DmmReady && member.Node.GroupN == World.DmmHider)
            {
                SendForms(session);
            }
        }

        private void SendForms(ClientSession session)
        {
            session.Send(NetPacketDef.DmmSelectArray, Wire.NewBody().Int(World.DmmForms[0]).Int(World.DmmForms[1]).Int(World.DmmForms[2]));
        }

        private void SetDmmState(DmmRound round, int state, double seconds)
        {
            round.State = state;
            round.StateEnds = DateTime.UtcNow.AddSeconds(seconds);
            DmmSend(round, s => true, NetPacketDef.DmmChangeGameStateMessage, () => Wire.NewBody().Int(state));
        }

        /// <summary>
        /// The player leaves the round (the others get the count; a character still placed in the
        /// round goes back to the main city); an empty round closes, a round without hiders or
        /// hunters ends.
        /// </summary>
        private void ExitDmm(DmmRound round, DmmMember member)
        {
            round.Members.Remove(member);
            World.DmmToMainCity(round, member);
            if (!round.Members.Exists(m => !m.Bot))
            {
                World.RemoveDmmRound(round);
                return;
            }
            DmmCount(round, member.Name);
            if (round.State != World.DmmNone && round.State != World.DmmEnd && (round.Count(World.DmmHider) == 0 || round.Count(World.DmmHunter) == 0))
            {
                SetDmmState(round, World.DmmEnd, World.DmmEndSeconds);
            }
        }

        /// <summary>
        /// DmmPlayerCountChange: the players in play (hunters and hiders not out) and whose change it is.
        /// </summary>
        private void DmmCount(DmmRound round, string name)
        {
            int count = round.Count(World.DmmHider) + round.Count(World.DmmHunter);
            DmmSend(round, s => true, NetPacketDef.DmmPlayerCountChange, () => Wire.NewBody().Int(count).Str(name));
        }

        private static SerialStream DmmGroups(DmmRound round)
        {
            SerialStream s = Wire.NewBody().Int(round.Members.Count);
            foreach (DmmMember m in round.Members)
            {
                SydeNoCharacterProperty.CharacterNode n = m.Node;
                s.Str(n.Name).Int(n.GroupN).Int(n.Hp).Bool(n.IsLock).Int((int)n.Type).Int(n.Gender);
            }
            return s;
        }

        private DmmMember DmmMemberOf(ClientSession session, out DmmRound round)
        {
            round = session.Character == null ? null : World.DmmRoundOf(session.Character.strCharacterName);
            return round == null ? null : round.Find(session.Character.strCharacterName);
        }

        /// <summary>
        /// To the players of the round whose level is up (and the filter allows).
        /// </summary>
        private void DmmSend(DmmRound round, Predicate<ClientSession> to, NetPacketDef id, Func<SerialStream> body)
        {
            foreach (DmmMember m in round.Members)
            {
                ClientSession s = m.Session;
                if (s != null && m.Synced && to(s))
                {
                    s.Send(id, body());
                }
            }
        }
    }
}
