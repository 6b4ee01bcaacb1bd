// The game server stand-in, scenes: switching scene and who is shown where (enter, leave, move and action sent to the others in the same scene).
using System;
using System.Collections.Generic;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// GameSceneManager.SwitchScene: IntStringString(scene type, scene resource path, scene
        /// possession). A locked scene is opened first when it can be paid (Travel.cs). Reply
        /// SwitchSceneOther(0, 0, 0, path): the client loads that level and then reports it
        /// loaded. The character leaves the scene it was shown in now.
        /// </summary>
        [Handles(NetPacketDef.SwitchScene)]
        private void OnSwitchScene(ClientSession session, SerialStream body)
        {
            NetPacket_IntStringString request = new NetPacket_IntStringString();
            request.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null)
            {
                return;
            }
            string path = request.strFirst ?? string.Empty;
            if (path.Length == 0 || request.nValue <= 0)
            {
                // GameSceneManager.GetSceneName gives "" for a type it has no scene for.
                SendError(session, ErrorDef.LoadScene, "场景不存在");
                return;
            }
            uint type = (uint)request.nValue;
            if (!OpenSceneForSwitch(session, type))
            {
                return;
            }
            LeaveScene(session);
            c.nSceneID = type;
            c.bResetPos = true;
            if (World.IsHouseScene(type))
            {
                c.strScenePossession = string.IsNullOrEmpty(request.strSecond) ? c.strCharacterName : request.strSecond;
            }
            else
            {
                c.strScenePossession = string.Empty;
            }
            session.PendingScene = World.SceneKeyOf(c);

            // SwitchSceneOther with no position: the client puts the player on the level's spawn
            // point (SwitchScene would leave the position of the last EnterLastScene in force).
            NetPacket_IntIntIntString reply = new NetPacket_IntIntIntString((ushort)NetPacketDef.SwitchSceneOther);
            reply.strValue = path;
            session.Send(reply);
        }

        /// <summary>
        /// NormalScene.OnLevelWasLoaded: the level is up; the character is shown to the others
        /// there. The first time in a session, the month's login-reward data follows.
        /// </summary>
        [Handles(NetPacketDef.SceneLoadSuccessful)]
        private void OnSceneLoaded(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            EnterScene(session, session.PendingScene ?? World.SceneKeyOf(session.Character));
            PushLandReward(session);
        }

        /// <summary>
        /// NormalScene.OnLevelWasLoaded, after every load (also before SceneLoadSuccessful when
        /// the client still had to ask for dress data): everyone else in the scene, as LoadNPC.
        /// </summary>
        [Handles(NetPacketDef.QueryAllUnit)]
        private void OnQueryAllUnit(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            EnterScene(session, session.PendingScene ?? World.SceneKeyOf(session.Character));
            SendSceneUnits(session);
        }

        /// <summary>
        /// Movement sync (PlayerSynchronize -> Game.SyncPlayerMove): kept as the character's
        /// position and sent on to the others in the scene, under the sender's name.
        /// </summary>
        [Handles(NetPacketDef.SynCharacterMoveInfo)]
        private void OnMoveInfo(ClientSession session, SerialStream body)
        {
            NetPacket_SyncCharacter_MoveInfo move = new NetPacket_SyncCharacter_MoveInfo();
            move.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null || session.Scene == null)
            {
                return;
            }
            move.Info.roleName = c.strCharacterName;
            c.fPosX = move.Info.pos.x;
            c.fPosY = move.Info.pos.y;
            c.fPosZ = move.Info.pos.z;
            c.bResetPos = false;
            NetPacket_SyncCharacter_MoveInfo relay = new NetPacket_SyncCharacter_MoveInfo((ushort)NetPacketDef.SynCharacterMoveInfo);
            relay.Info = move.Info;
            SendToOthers(session, relay);
        }

        /// <summary>
        /// Older movement sync (Game.SyncPlayer): position and animation values, sent on.
        /// </summary>
        [Handles(NetPacketDef.SynCharacterMoveAttribute)]
        private void OnMoveAttribute(ClientSession session, SerialStream body)
        {
            NetPacket_SynCharacterMoveAttibute move = new NetPacket_SynCharacterMoveAttibute();
            move.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null || session.Scene == null)
            {
                return;
            }
            NetPacket_SynCharacterMoveAttibute relay = new NetPacket_SynCharacterMoveAttibute((ushort)NetPacketDef.SynCharacterMoveAttribute);
            relay.strCharacterName = c.strCharacterName;
            relay.fPosX = move.fPosX;
            relay.fPosY = move.fPosY;
            relay.fPosZ = move.fPosZ;
            relay.fRotateX = move.fRotateX;
            relay.fRotateY = move.fRotateY;
            relay.fRotateZ = move.fRotateZ;
            relay.fRotateW = move.fRotateW;
            relay.fForwardValue = move.fForwardValue;
            relay.fTurnValue = move.fTurnValue;
            relay.fJumpValue = move.fJumpValue;
            relay.fJumpLegValue = move.fJumpLegValue;
            relay.bCrouch = move.bCrouch;
            relay.bOnGround = move.bOnGround;
            relay.lTime = move.lTime;
            SendToOthers(session, relay);
        }

        /// <summary>
        /// CharacterManager.SendActionToServer: IntString(action code, ""); the others get
        /// IntString(action code, sender name).
        /// </summary>
        [Handles(NetPacketDef.SynCharacterAction)]
        private void OnAction(ClientSession session, SerialStream body)
        {
            NetPacket_IntString action = new NetPacket_IntString();
            action.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null || session.Scene == null)
            {
                return;
            }
            NetPacket_IntString relay = new NetPacket_IntString((ushort)NetPacketDef.SynCharacterAction);
            relay.nValue = action.nValue;
            relay.strValue = c.strCharacterName;
            SendToOthers(session, relay);
        }

        // ---- presence ----

        /// <summary>
        /// Shows the character in a scene: it leaves the one it was in, and everyone already in
        /// the new one gets PlayerEnterScene. Nothing when it is already there.
        /// </summary>
        internal void EnterScene(ClientSession session, string key)
        {
            session.PendingScene = null;
            if (session.Scene == key)
            {
                return;
            }
            LeaveScene(session);
            World.AddToScene(key, session);
            OnEnteredScene(session);
            CharacterInfo c = session.Character;
            foreach (ClientSession other in World.InScene(key))
            {
                if (other == session)
                {
                    continue;
                }
                SerialStream enter = Wire.NewBody().Str(key).Core(c);
                // changeScene: the others put the newcomer on their spawn point, as the newcomer
                // does itself on arrival.
                enter.Bool(true).Bool(true).Str(c.strTitle);
                other.Send(NetPacketDef.PlayerEnterScene, enter);
            }
        }

        /// <summary>
        /// Takes the character out of the scene it is shown in; the others there get DeleteUnit.
        /// </summary>
        internal void LeaveScene(ClientSession session)
        {
            string key = session.Scene;
            if (key == null)
            {
                return;
            }
            World.RemoveFromScene(session);
            CharacterInfo c = session.Character;
            if (c == null)
            {
                return;
            }
            foreach (ClientSession other in World.InScene(key))
            {
                NetPacket_IntString delete = new NetPacket_IntString((ushort)NetPacketDef.DeleteUnit);
                delete.nValue = (int)c.nCharacterID;
                delete.strValue = c.strCharacterName;
                other.Send(delete);
            }
        }

        /// <summary>
        /// LoadNPC with everyone else shown in the session's scene (at their last known place, or
        /// the spawn point when none is known).
        /// </summary>
        internal void SendSceneUnits(ClientSession session)
        {
            List<CharacterInfo> others = new List<CharacterInfo>();
            foreach (ClientSession other in World.InScene(session.Scene))
            {
                if (other != session && other.Character != null)
                {
                    others.Add(other.Character);
                }
            }
            SerialStream reply = Wire.NewBody().Int(others.Count);
            foreach (CharacterInfo c in others)
            {
                reply.Core(c).Str(c.strIcon).Bool(c.bResetPos).Str(c.strImageUrl).Str(c.strTitle);
            }
            session.Send(NetPacketDef.LoadNPC, reply);
        }

        internal void SendToOthers(ClientSession session, NetPacket packet)
        {
            foreach (ClientSession other in World.InScene(session.Scene))
            {
                if (other != session)
                {
                    other.Send(packet);
                }
            }
        }
    }
}
