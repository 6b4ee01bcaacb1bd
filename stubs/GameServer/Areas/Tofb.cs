// The game server stand-in, the name-tag tearing activity (TOFB, normal and boss mode): opening, entering a house (arena), camps, the match clock, chests, tears, results and leaving.
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// NPCController: is the activity open? Int 1/0; the client opens its enter screen.
        /// </summary>
        [Handles(NetPacketDef.TOFBActivityIsOpen)]
        private void OnTofbIsOpen(ClientSession session, SerialStream body)
        {
            session.Send(NetPacketDef.TOFBActivityIsOpen, Wire.NewBody().Int(World.TofbOpen ? 1 : 0));
        }

        [Handles(NetPacketDef.TOFBActivityBossModeIsOpen)]
        private void OnTofbBossModeIsOpen(ClientSession session, SerialStream body)
        {
            session.Send(NetPacketDef.TOFBActivityBossModeIsOpen, Wire.NewBody().Int(World.TofbBossModeOpen ? 1 : 0));
        }

        [Handles(NetPacketDef.TOFBActivityPlayerEnter)]
        private void OnTofbEnter(ClientSession session, SerialStream body)
        {
            EnterTofb(session, 0);
        }

        [Handles(NetPacketDef.TOFBActivityBossModePlayerEnter)]
        private void OnTofbBossModeEnter(ClientSession session, SerialStream body)
        {
            EnterTofb(session, 1);
        }

        /// <summary>
        /// The player joins a house of the mode with room (a closed mode: nothing): reply 425 with
        /// the house number (the client has no 444 reply), then SwitchSceneOther to the arena with
        /// the player's place in it. The others there learn the newcomer's camp.
        /// </summary>
        private void EnterTofb(ClientSession session, int mode)
        {
            CharacterInfo c = session.Character;
            if (c == null || !(mode == 1 ? World.TofbBossModeOpen : World.TofbOpen))
            {
                return;
            }
            World.TofbTick = TofbClock;
            TofbHouse old = World.TofbHouseOf(c.strCharacterName);
            if (old != null)
            {
                ExitTofb(old, old.Find(c.strCharacterName));
            }
            TofbHouse house = World.OpenTofbHouse(mode);
            TofbMember member = World.JoinTofb(house, session.Account, false);
            UnityEngine.Vector3 place = World.TofbPlace(house.Members.Count - 1);

            LeaveScene(session);
            c.nSceneID = house.SceneType;
            c.strScenePossession = string.Empty;
            c.bResetPos = true;
            c.fPosX = place.x;
            c.fPosY = place.y;
            c.fPosZ = place.z;
            session.PendingScene = house.Key;
            session.Send(NetPacketDef.TOFBActivityPlayerEnter, Wire.NewBody().Int(house.Id));
            NetPacket_IntIntIntString move = new NetPacket_IntIntIntString((ushort)NetPacketDef.SwitchSceneOther);
            move.nFirst = (int)Math.Round(place.x * 10);
            move.nSecond = (int)Math.Round(place.y * 10);
            move.nThird = (int)Math.Round(place.z * 10);
            move.strValue = house.SceneName;
            session.Send(move);

            TofbSend(house, s => s != session, PlayerArray(NetPacketDef.TOFBActivityCampChanged, new List<TofbMember> { member }, -1));
            TofbCounts(house);
        }

        /// <summary>
        /// TOFB.OnLevelWasLoaded (normal mode): is the player in the activity? Int 1/0 (0 sends the
        /// client to the cliff square).
        /// </summary>
        [Handles(NetPacketDef.TOFBActivityIsPlayerInActivity)]
        private void OnTofbInActivity(ClientSession session, SerialStream body)
        {
            bool inside = session.Character != null && World.TofbHouseOf(session.Character.strCharacterName) != null;
            session.Send(NetPacketDef.TOFBActivityIsPlayerInActivity, Wire.NewBody().Int(inside ? 1 : 0));
        }

        /// <summary>
        /// The arena is up (OnPlayerEnterHouse): all players of the house (437); the players the
        /// server added are shown as characters; the camp counts and the chests standing (a match may
        /// have started while the level loaded); the countdown to the start when one runs.
        /// </summary>
        [Handles(NetPacketDef.TOFBActivityRequestHouseState)]
        private void OnTofbHouseState(ClientSession session, SerialStream body)
        {
            TofbHouse house = TofbHouseOf(session);
            if (house == null)
            {
                session.Send(PlayerArray(NetPacketDef.TOFBActivityRequestHouseState, new List<TofbMember>(), -1));
                return;
            }
            session.Send(PlayerArray(NetPacketDef.TOFBActivityRequestHouseState, house.Members, -1));
            foreach (TofbMember bot in house.Members.FindAll(m => m.Bot))
            {
                CharacterInfo b = bot.Account.Character;
                session.Send(NetPacketDef.PlayerEnterScene, Wire.NewBody().Str(house.Key).Core(b).Bool(true).Bool(false).Str(b.strTitle));
            }
            TofbCounts(house, session);
            if (house.Chests.Count > 0)
            {
                session.Send(NetPacketDef.TOFBActivityGenerateChest, Chests(house));
            }
            if (house.StateEnds.HasValue && house.State != World.TofbRacing && house.State != World.TofbPrepare)
            {
                session.Send(Mode(house, NetPacketDef.TOFBActivityMatchCoolDown), Wire.NewBody().Int(SecondsLeft(house)));
            }
        }

        /// <summary>
        /// The status board opened: the player's state, the house state, seconds left in it,
        /// players in the house and players it needs, and the players (438).
        /// </summary>
        [Handles(NetPacketDef.TOFBActivityRequestRoleAndHouseState)]
        private void OnTofbRoleAndHouseState(ClientSession session, SerialStream body)
        {
            TofbHouse house = TofbHouseOf(session);
            SerialStream reply = Wire.NewBody();
            if (house == null)
            {
                reply.UInt(4).Int(World.TofbWaiting).Int(0).Int(0).Int(World.TofbMinPlayers).Int(0);
            }
            else
            {
                TofbMember self = house.Find(session.Character.strCharacterName);
                reply.UInt(self.Info.uState).Int(house.State).Int(SecondsLeft(house)).Int(house.Members.Count).Int(World.TofbMinPlayers);
                reply.Int(house.Members.Count);
                foreach (TofbMember m in house.Members)
                {
                    Info(reply, m.Info);
                }
            }
            session.Send(NetPacketDef.TOFBActivityRequestRoleAndHouseState, reply);
        }

        /// <summary>
        /// Back key in the arena: the results of the house's last match with its winning camp;
        /// an empty list before any match ended.
        /// </summary>
        [Handles(NetPacketDef.TOFBActivityRequestPlayerHistory)]
        private void OnTofbHistory(ClientSession session, SerialStream body)
        {
            TofbHouse house = TofbHouseOf(session);
            NetPacket_TofbPlayerArray reply = new NetPacket_TofbPlayerArray((ushort)NetPacketDef.TOFBActivityRequestPlayerHistory);
            if (house != null)
            {
                reply.playerInfo.AddRange(house.LastResults);
                reply.nParameter = house.LastWinner;
            }
            session.Send(reply);
        }

        /// <summary>
        /// A name board over a player asks whether that player can be torn: IntString(0 yes / 1 no, name).
        /// </summary>
        [Handles(NetPacketDef.TearOfFamousBrandRequest)]
        private void OnTofbBoard(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            TofbHouse house = TofbHouseOf(session);
            TofbMember target = house == null ? null : house.Find(request.strValue);
            int flag = target != null && target.Info.uState != World.TofbDie ? 0 : 1;
            session.Send(NetPacketDef.TearOfFamousBrandResponse, Wire.NewBody().Int(flag).Str(request.strValue));
        }

        /// <summary>
        /// The player aims at a name tag: the tag is marked (417), or unmarked (418 -> 419).
        /// </summary>
        [Handles(NetPacketDef.TearOfFamousBrandFocusRequest)]
        private void OnTofbFocus(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            if (TofbHouseOf(session) != null)
            {
                session.Send(NetPacketDef.TearOfFamousBrandFocusResponse, Wire.NewBody().Str(request.strValue));
            }
        }

        [Handles(NetPacketDef.TearOfFamousBrandFocusCancelRequest)]
        private void OnTofbFocusCancel(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            if (TofbHouseOf(session) != null)
            {
                session.Send(NetPacketDef.TearOfFamousBrandFocusCancelResponse, Wire.NewBody().Str(request.strValue));
            }
        }

        /// <summary>
        /// A chest was opened (TOFBChest: Int place): the player gets the buffer (state Key), the
        /// chest goes and a new one stands at a free place (430 to all). A chest already taken: nothing.
        /// </summary>
        [Handles(NetPacketDef.TOFBActivityOpenChest)]
        private void OnTofbChest(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            TofbHouse house = TofbHouseOf(session);
            TofbMember member = house == null ? null : house.Find(session.Character.strCharacterName);
            uint index = (uint)request.nValue;
            if (member == null || house.State != World.TofbRacing || !house.Chests.Remove(index) || member.Info.uState == World.TofbDie)
            {
                return;
            }
            List<uint> free = new List<uint>();
            for (uint i = 0; i < World.TofbChestPlaces; i++)
            {
                if (i != index && !house.Chests.Contains(i))
                {
                    free.Add(i);
                }
            }
            int next = free.Count > 0 ? (int)free[World.Random.Next(free.Count)] : -1;
            if (next >= 0)
            {
                house.Chests.Add((uint)next);
            }
            member.Info.uState = World.TofbKey;
            TofbSend(house, s => true, NetPacketDef.TOFBActivityDetroyChest, () => Wire.NewBody().Int((int)index).Int(1).Str(member.Name).Int(next));
        }

        /// <summary>
        /// Normal mode tear: StringString(me, target). Allowed while the match runs, with the
        /// buffer, on a player of the other camp whose tag is on: the target is out, the buffer
        /// used up (431 to all, 422 target/0 to the tearer); otherwise 422 target/1.
        /// </summary>
        [Handles(NetPacketDef.TearOfFamousBrandFinishRequest)]
        private void OnTofbTear(ClientSession session, SerialStream body)
        {
            NetPacket_StringString request = new NetPacket_StringString();
            request.OnRead(body);
            TofbHouse house = TofbHouseOf(session);
            TofbMember me = house == null ? null : house.Find(session.Character.strCharacterName);
            TofbMember target = house == null ? null : house.Find(request.strSecond);
            if (me == null || target == null || house.Mode != 0 || house.State != World.TofbRacing
                || me.Info.uState != World.TofbKey || target.Info.uState == World.TofbDie || target.Info.uCampID == me.Info.uCampID)
            {
                session.Send(NetPacketDef.TearOfFamousBrandFinishResponse, Wire.NewBody().Int(1).Str(request.strSecond));
                return;
            }
            target.Info.uState = World.TofbDie;
            me.Info.uState = me.Info.uCampID;
            me.Info.uTeared++;
            me.Info.uScore += 10;
            TofbSend(house, s => true, NetPacketDef.TOFBActivityTearPlayer, () => Wire.NewBody().Str(me.Name).Str(target.Name));
            session.Send(NetPacketDef.TearOfFamousBrandFinishResponse, Wire.NewBody().Int(0).Str(request.strSecond));
            TofbCounts(house);
        }

        /// <summary>
        /// Boss mode tear: StringString(me, target). The red boss has lives; the same target
        /// cannot be torn by the same player again within the interval. 451(0, boss lives, me,
        /// target) to all; a refused tear gets 451(1, boss lives, me, target) alone.
        /// </summary>
        [Handles(NetPacketDef.TearOfFamousBrandBossModeFinishRequest)]
        private void OnTofbBossTear(ClientSession session, SerialStream body)
        {
            NetPacket_StringString request = new NetPacket_StringString();
            request.OnRead(body);
            TofbHouse house = TofbHouseOf(session);
            TofbMember me = house == null ? null : house.Find(session.Character.strCharacterName);
            TofbMember target = house == null ? null : house.Find(request.strSecond);
            DateTime now = DateTime.UtcNow;
            DateTime last;
            if (me == null || target == null || house.Mode != 1 || house.State != World.TofbRacing
                || me.Info.uState == World.TofbDie || target.Info.uState == World.TofbDie || target.Info.uCampID == me.Info.uCampID
                || (me.LastTears.TryGetValue(target.Name, out last) && (now - last).TotalSeconds < World.TofbBossTearInterval))
            {
                session.Send(NetPacketDef.TOFBActivityBossModeTearPlayer, Wire.NewBody().Int(1).Int(BossLife(house)).Str(request.strFirst).Str(request.strSecond));
                return;
            }
            me.LastTears[target.Name] = now;
            if (target.Info.uCampID == World.TofbRed)
            {
                target.Info.uLife = target.Info.uLife > 0 ? target.Info.uLife - 1 : 0;
                if (target.Info.uLife == 0)
                {
                    target.Info.uState = World.TofbDie;
                }
            }
            else
            {
                target.Info.uState = World.TofbDie;
            }
            me.Info.uTeared++;
            me.Info.uScore += 10;
            int life = BossLife(house);
            TofbSend(house, s => true, NetPacketDef.TOFBActivityBossModeTearPlayer, () => Wire.NewBody().Int(0).Int(life).Str(me.Name).Str(target.Name));
            session.Send(NetPacketDef.TearOfFamousBrandFinishResponse, Wire.NewBody().Int(0).Str(request.strSecond));
            TofbCounts(house);
        }

        // ---- the clock ----

        /// <summary>
        /// Every 0.1 s for each house: players who left drop out; Waiting counts down to a start
        /// once the house has enough players, then Prepare, Racing (until a camp is out or the
        /// time is up), Ending, and back to Waiting.
        /// </summary>
        private void TofbClock(TofbHouse house)
        {
            foreach (TofbMember m in house.Members.FindAll(x => !x.Bot))
            {
                ClientSession s = m.Session;
                if (s == null || (s.Scene != house.Key && s.PendingScene != house.Key))
                {
                    ExitTofb(house, m);
                }
            }
            DateTime now = DateTime.UtcNow;
            bool due = house.StateEnds.HasValue && now >= house.StateEnds.Value;
            if (house.State == World.TofbWaiting)
            {
                if (house.Members.Count < World.TofbMinPlayers)
                {
                    house.StateEnds = null;
                }
                else if (!house.StateEnds.HasValue)
                {
                    SetTofbState(house, World.TofbWaiting, World.TofbWaitSeconds);
                }
                else if (due)
                {
                    foreach (TofbMember m in house.Members)
                    {
                        m.Info.uState = m.Info.uCampID;
                        m.Info.uLife = house.Mode == 1 && m.Info.uCampID == World.TofbRed ? (uint)World.TofbBossLives : 0u;
                        m.Info.uScore = 0;
                        m.Info.uTeared = 0;
                        m.LastTears.Clear();
                    }
                    TofbSend(house, s => true, PlayerArray(NetPacketDef.TOFBActivityCampChanged, house.Members, -1));
                    SetTofbState(house, World.TofbPrepare, World.TofbPrepareSeconds);
                    TofbCounts(house);
                }
            }
            else if (house.State == World.TofbPrepare && due)
            {
                SetTofbState(house, World.TofbRacing, World.TofbRaceSeconds);
                house.Chests.Clear();
                if (house.Mode == 0)
                {
                    for (uint i = 0; i < World.TofbChestCount && i < World.TofbChestPlaces; i++)
                    {
                        house.Chests.Add(i);
                    }
                    TofbSend(house, s => true, NetPacketDef.TOFBActivityGenerateChest, () => Chests(house));
                }
            }
            else if (house.State == World.TofbRacing && (due || house.Alive(World.TofbRed) == 0 || house.Alive(World.TofbBlue) == 0))
            {
                int red = house.Alive(World.TofbRed), blue = house.Alive(World.TofbBlue);
                int winner = red == blue ? -1 : (red > blue ? (int)World.TofbRed : (int)World.TofbBlue);
                if (house.Mode == 1)
                {
                    winner = red > 0 ? (int)World.TofbRed : (int)World.TofbBlue;
                }
                StopTofbMatch(house, winner);
            }
            else if (house.State == World.TofbEnding && due)
            {
                foreach (TofbMember m in house.Members)
                {
                    m.Info.uState = m.Info.uCampID;
                }
                TofbSend(house, s => true, NetPacketDef.TOFBActivityMatchOver, () => Wire.NewBody());
                house.State = World.TofbWaiting;
                house.StateEnds = null;
            }
            if (house.Members.Count == 0)
            {
                World.RemoveTofbHouse(house);
            }
        }

        private void StopTofbMatch(TofbHouse house, int winner)
        {
            house.Chests.Clear();
            house.LastResults = new List<TofbPlayerInfo>();
            foreach (TofbMember m in house.Members)
            {
                if ((int)m.Info.uCampID == winner)
                {
                    m.Info.uScore += 10;
                }
                house.LastResults.Add(CopyInfo(m.Info));
                if (!m.Bot)
                {
                    World.SetRecord(3, (byte)house.Mode, m.Name, m.Info.uTeared);
                }
            }
            house.LastWinner = winner;
            NetPacket_TofbPlayerArray stop = new NetPacket_TofbPlayerArray((ushort)NetPacketDef.TOFBActivityMatchStop);
            stop.playerInfo.AddRange(house.LastResults);
            stop.nParameter = winner;
            TofbSend(house, s => true, stop);
            SetTofbState(house, World.TofbEnding, World.TofbEndSeconds);
        }

        /// <summary>
        /// A new house state with its length: HouseStateChange, then MatchCoolDown (both modes' ids).
        /// </summary>
        private void SetTofbState(TofbHouse house, int state, double seconds)
        {
            house.State = state;
            house.StateEnds = DateTime.UtcNow.AddSeconds(seconds);
            TofbSend(house, s => true, Mode(house, NetPacketDef.TOFBActivityHouseStateChange), () =>
                Wire.NewBody().Int(house.Id).Int(house.Members.Count).Int(World.TofbMinPlayers).Int(state).Str(string.Empty));
            TofbSend(house, s => true, Mode(house, NetPacketDef.TOFBActivityMatchCoolDown), () => Wire.NewBody().Int((int)Math.Ceiling(seconds)));
        }

        /// <summary>
        /// A player leaves the house: the others get PlayerExitHouse (426) and the counts; a house
        /// short of players stops its countdown (NoEnoughPlayer). A character still placed in the
        /// arena goes back to the cliff square.
        /// </summary>
        internal void ExitTofb(TofbHouse house, TofbMember member)
        {
            if (member == null)
            {
                return;
            }
            house.Members.Remove(member);
            CharacterInfo c = member.Account.Character;
            if (c != null && c.nSceneID == house.SceneType)
            {
                c.nSceneID = (uint)Manager.GameSceneType.SquareCliff;
                c.bResetPos = true;
            }
            TofbSend(house, s => true, NetPacketDef.TOFBActivityPlayerExitHouse, () => Info(Wire.NewBody().UInt((uint)house.State), member.Info));
            TofbCounts(house);
            if (house.Members.Count < World.TofbMinPlayers && house.State == World.TofbWaiting)
            {
                house.StateEnds = null;
                TofbSend(house, s => true, Mode(house, NetPacketDef.TOFBActivityNoEnoughPlayer), () => Wire.NewBody().Int(World.TofbMinPlayers - house.Members.Count));
            }
        }

        // ---- helpers ----

        private TofbHouse TofbHouseOf(ClientSession session)
        {
            return session.Character == null ? null : World.TofbHouseOf(session.Character.strCharacterName);
        }

        /// <summary>
        /// RefreshCampPlayerCount: red and blue in play, red and blue in the house.
        /// </summary>
        private void TofbCounts(TofbHouse house, ClientSession only = null)
        {
            TofbSend(house, s => only == null || s == only, NetPacketDef.TOFBActivityRefreshCampPlayerCount, () => Wire.NewBody()
                .Int(house.Alive(World.TofbRed)).Int(house.Alive(World.TofbBlue)).Int(house.Count(World.TofbRed)).Int(house.Count(World.TofbBlue)));
        }

        /// <summary>
        /// The body of GenerateChest: the chests standing now (NetPacket_TofbHouseChestInfo writes nothing itself).
        /// </summary>
        private static SerialStream Chests(TofbHouse house)
        {
            SerialStream chests = Wire.NewBody().UInt((uint)house.Id).Int(house.Chests.Count);
            foreach (uint i in house.Chests)
            {
                chests.UInt(i);
            }
            return chests;
        }

        private static NetPacketDef Mode(TofbHouse house, NetPacketDef normal)
        {
            if (house.Mode != 1)
            {
                return normal;
            }
            switch (normal)
            {
                case NetPacketDef.TOFBActivityHouseStateChange:
                    return NetPacketDef.TOFBActivityBossModeHouseStateChange;
                case NetPacketDef.TOFBActivityMatchCoolDown:
                    return NetPacketDef.TOFBActivityBossModeMatchCoolDown;
                case NetPacketDef.TOFBActivityNoEnoughPlayer:
                    return NetPacketDef.TOFBActivityBossModeNoEnoughPlayer;
            }
            return normal;
        }

        private static int SecondsLeft(TofbHouse house)
        {
            return house.StateEnds.HasValue ? Math.Max(0, (int)Math.Ceiling((house.StateEnds.Value - DateTime.UtcNow).TotalSeconds)) : 0;
        }

        private static int BossLife(TofbHouse house)
        {
            TofbMember boss = house.Members.Find(m => m.Info.uCampID == World.TofbRed);
            return boss == null ? 0 : (int)boss.Info.uLife;
        }

        private static NetPacket_TofbPlayerArray PlayerArray(NetPacketDef id, List<TofbMember> members, int parameter)
        {
            NetPacket_TofbPlayerArray array = new NetPacket_TofbPlayerArray((ushort)id);
            foreach (TofbMember m in members)
            {
                array.playerInfo.Add(CopyInfo(m.Info));
            }
            array.nParameter = parameter;
            return array;
        }

        private static TofbPlayerInfo CopyInfo(TofbPlayerInfo i)
        {
            TofbPlayerInfo c = new TofbPlayerInfo();
            c.strPlayerName = i.strPlayerName;
            c.uScore = i.uScore;
            c.uState = i.uState;
            c.uHouseID = i.uHouseID;
            c.uCampID = i.uCampID;
            c.uTeared = i.uTeared;
            c.uLife = i.uLife;
            return c;
        }

        private static SerialStream Info(SerialStream s, TofbPlayerInfo i)
        {
            return s.Str(i.strPlayerName).Int(i.uScore).UInt(i.uState).UInt(i.uHouseID).UInt(i.uCampID).UInt(i.uTeared).UInt(i.uLife);
        }

        private void TofbSend(TofbHouse house, Predicate<ClientSession> to, NetPacket packet)
        {
            foreach (TofbMember m in house.Members)
            {
                ClientSession s = m.Session;
                if (s != null && to(s))
                {
                    s.Send(packet);
                }
            }
        }

        private void TofbSend(TofbHouse house, Predicate<ClientSession> to, NetPacketDef id, Func<SerialStream> body)
        {
            foreach (TofbMember m in house.Members)
            {
                ClientSession s = m.Session;
                if (s != null && to(s))
                {
                    s.Send(id, body());
                }
            }
        }
    }
}
