// The game server stand-in, cinema: the current movie, paying and entering, the viewers in the hall, the start and end of each showing, adverts, previews, watching again, and invitations.
using System;
using System.Collections.Generic;
using System.Threading;
using GarviTor.Common;
using GarviTor.Manager;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        private const string CinemaScenePath = "city/cinema.scene";
        private const int PreviewCount = 3;

        private Timer cinemaTimer;

        /// <summary>
        /// CinemaManage.GetMovieInfo (the cinema portal): the current movie with its start time and
        /// the address of its file; the value is 1 when the player already holds a ticket for it
        /// (entering is then free), else 0.
        /// </summary>
        [Handles(NetPacketDef.GetMovieInfo)]
        private void OnGetMovieInfo(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            CinemaTick();
            SendMovieInfo(session);
        }

        private void SendMovieInfo(ClientSession session)
        {
            CinemaProgramme p = World.Cinema;
            NetPacket_MovieInfo reply = new NetPacket_MovieInfo((ushort)NetPacketDef.GetMovieInfo);
            reply.m_MovieInfo = CinemaProgramme.For(p.Movie, p.Start, World.MediaAddress);
            reply.nValue = p.Tickets.Contains(session.Character.strCharacterName) ? 1 : 0;
            session.Send(reply);
        }

        /// <summary>
        /// CinemaManage.EnterCinema: Int(movie id). A ticket costs the movie's price in money
        /// (EnterCinema 1 = not enough); with a ticket: the adverts, EnterCinema(0, 0 waiting | 1
        /// playing, milliseconds into the movie), and the switch to the cinema's level. A movie
        /// that is no longer the current one gets the current movie's card instead.
        /// </summary>
        [Handles(NetPacketDef.EnterCinema)]
        private void OnEnterCinema(ClientSession session, SerialStream body)
        {
            NetPacket_Int request = new NetPacket_Int();
            request.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null)
            {
                return;
            }
            CinemaTick();
            CinemaProgramme p = World.Cinema;
            if (request.nValue != p.Movie.nID)
            {
                SendMovieInfo(session);
                return;
            }
            if (!p.Tickets.Contains(c.strCharacterName))
            {
                if (session.Account.Money < p.Movie.nPrice)
                {
                    session.Send(NetPacketDef.EnterCinema, Wire.NewBody().Int(1).Int(0).Int(0));
                    return;
                }
                session.Account.Money -= p.Movie.nPrice;
                p.Tickets.Add(c.strCharacterName);
                SendRoleProperty(session);
            }
            EnterCinemaHall(session);
        }

        private void EnterCinemaHall(ClientSession session)
        {
            CinemaProgramme p = World.Cinema;
            DateTime now = DateTime.Now;
            SerialStream ads = Wire.NewBody().Int(p.Ads.Count);
            foreach (AdMovieInfo ad in p.Ads)
            {
                ads.Int(ad.nID).Str(ad.strName).Int(ad.nDuration).Byte(ad.nPlayType).Str(CinemaProgramme.MovieAddress(World.MediaAddress, ad.strURL));
            }
            session.Send(NetPacketDef.GetAdMovieInfo, ads);
            bool playing = p.IsPlaying(now);
            session.Send(NetPacketDef.EnterCinema, Wire.NewBody().Int(0).Int(playing ? 1 : 0).Int(p.Seek(now)));
            if (session.Scene != World.CinemaSceneKey)
            {
                LeaveScene(session);
                session.PendingScene = World.CinemaSceneKey;
                NetPacket_IntIntIntString go = new NetPacket_IntIntIntString((ushort)NetPacketDef.SwitchSceneOther);
                go.strValue = CinemaScenePath;
                session.Send(go);
            }
            ScheduleCinema();
        }

        /// <summary>
        /// CinemaController.Start, once the hall's level is up: the player is in the hall now.
        /// Reply CharacterInfoArray with the other viewers; each of them gets the newcomer
        /// (CinemaGetInvitePlayerSuitInfo), and seats it -- beside the one who invited it.
        /// </summary>
        [Handles(NetPacketDef.CinemaGetPlayerSuitInfo)]
        private void OnCinemaSuitInfo(ClientSession session, SerialStream body)
        {
            CharacterInfo c = session.Character;
            if (c == null || (session.PendingScene ?? session.Scene) != World.CinemaSceneKey)
            {
                return;
            }
            if (session.Scene != World.CinemaSceneKey)
            {
                LeaveScene(session);
                World.AddToScene(World.CinemaSceneKey, session);
            }
            session.PendingScene = null;
            List<ClientSession> others = World.InScene(World.CinemaSceneKey).FindAll(s => s != session && s.Character != null);
            SerialStream reply = Wire.NewBody().Int(others.Count);
            foreach (ClientSession other in others)
            {
                CharacterInfo o = other.Character;
                reply.Core(o).UInt(o.nSceneID).Str(o.strScenePossession).Bool(o.bResetPos);
                reply.Str(o.strVoiceUrl).Str(o.strIcon).Str(o.strTitle);
                NetPacket_CharacterInfo arrived = new NetPacket_CharacterInfo((ushort)NetPacketDef.CinemaGetInvitePlayerSuitInfo);
                arrived.characterInfo = Wire.Copy(c);
                other.Send(arrived);
            }
            session.Send(NetPacketDef.CinemaGetPlayerSuitInfo, reply);
        }

        /// <summary>
        /// CinemaController.RePlay (watch again): Int(milliseconds into the movie), or -1 while the
        /// hall waits (an advert again).
        /// </summary>
        [Handles(NetPacketDef.RePlayOnReturn)]
        private void OnReplay(ClientSession session, SerialStream body)
        {
            if (session.Character == null || session.Scene != World.CinemaSceneKey)
            {
                return;
            }
            CinemaTick();
            DateTime now = DateTime.Now;
            session.Send(NetPacketDef.RePlayOnReturn, Wire.NewBody().Int(World.Cinema.IsPlaying(now) ? World.Cinema.Seek(now) : -1));
        }

        /// <summary>
        /// Trigger_MoviePriview: the current movie and the next ones with their times, then the
        /// milliseconds into the current one (0 = not started).
        /// </summary>
        [Handles(NetPacketDef.GetMoviePreview)]
        private void OnMoviePreview(ClientSession session, SerialStream body)
        {
            if (session.Character == null)
            {
                return;
            }
            CinemaTick();
            List<MovieInfo> coming = World.Cinema.Coming(PreviewCount, World.MediaAddress);
            SerialStream reply = Wire.NewBody().Int(coming.Count);
            foreach (MovieInfo m in coming)
            {
                reply.Int(m.nID).Str(m.strName).Str(m.strLabel1).Str(m.strLabel2).Str(m.strLabel3).Str(m.strLabel4);
                reply.Str(m.strScore).Str(m.strDescribe).Int(m.nPrice).ULong(Game.ConvertDateTimeToServerTime(m.tStartTime));
                reply.Int(m.nDuration).Byte(m.nPlayType).Str(m.strURL).Str(m.strIconURL);
            }
            reply.Int(World.Cinema.Seek(DateTime.Now));
            session.Send(NetPacketDef.GetMoviePreview, reply);
        }

        /// <summary>
        /// CinemaManage.InvitePlayer: String(name), from the hall. The invitee gets CinemaInvite
        /// IntStringString(inviter's sex, inviter, inviter's icon); one who is not online answers
        /// "no response" (3) at once.
        /// </summary>
        [Handles(NetPacketDef.CinemaInvite)]
        private void OnCinemaInvite(ClientSession session, SerialStream body)
        {
            NetPacket_String request = new NetPacket_String();
            request.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null || session.Scene != World.CinemaSceneKey)
            {
                return;
            }
            Account target = World.FindAccountByCharacter(request.strValue);
            if (target == null || target.Session == null || target == session.Account)
            {
                NetPacket_IntString none = new NetPacket_IntString((ushort)NetPacketDef.CinemaResponseInvite);
                none.nValue = 3;
                none.strValue = request.strValue ?? string.Empty;
                session.Send(none);
                return;
            }
            World.Cinema.Invitations[target.Character.strCharacterName] = c.strCharacterName;
            NetPacket_IntStringString invite = new NetPacket_IntStringString((ushort)NetPacketDef.CinemaInvite);
            invite.nValue = (int)c.nSexTypeID;
            invite.strFirst = c.strCharacterName;
            invite.strSecond = c.strIcon ?? string.Empty;
            target.Session.Send(invite);
        }

        /// <summary>
        /// CinemaManage.ResponseInvite: IntIntString(answer, movie id, inviter). Accepting (1): the
        /// inviter pays the invitee's ticket; the inviter gets 1 with the invitee's name, the
        /// invitee 12 with the inviter's name and the movie's card (value 1: entering is free).
        /// The invitee gets 10 when the inviter cannot pay, 11 when the inviter is no longer
        /// in the hall for this showing. Other answers (0 declined, 2 busy, 3 no answer, 4
        /// invited by another) go to the inviter with the invitee's name.
        /// </summary>
        [Handles(NetPacketDef.CinemaResponseInvite)]
        private void OnCinemaResponse(ClientSession session, SerialStream body)
        {
            NetPacket_IntIntString request = new NetPacket_IntIntString();
            request.OnRead(body);
            CharacterInfo c = session.Character;
            if (c == null)
            {
                return;
            }
            CinemaTick();
            CinemaProgramme p = World.Cinema;
            string invitedBy;
            if (!p.Invitations.TryGetValue(c.strCharacterName, out invitedBy) || !string.Equals(invitedBy, request.strValue, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            p.Invitations.Remove(c.strCharacterName);
            Account inviter = World.FindAccountByCharacter(request.strValue);
            ClientSession inviterSession = inviter != null ? inviter.Session : null;
            if (request.nFirst != 1)
            {
                if (inviterSession != null)
                {
                    inviterSession.Send(CinemaAnswer(request.nFirst, c.strCharacterName));
                }
                return;
            }
            if (inviterSession == null || inviterSession.Scene != World.CinemaSceneKey || !p.Tickets.Contains(inviter.Character.strCharacterName))
            {
                session.Send(CinemaAnswer(11, request.strValue));
                return;
            }
            if (!p.Tickets.Contains(c.strCharacterName))
            {
                if (inviter.Money < p.Movie.nPrice)
                {
                    session.Send(CinemaAnswer(10, inviter.Character.strCharacterName));
                    return;
                }
                inviter.Money -= p.Movie.nPrice;
                p.Tickets.Add(c.strCharacterName);
                SendRoleProperty(inviterSession);
            }
            inviterSession.Send(CinemaAnswer(1, c.strCharacterName));
            session.Send(CinemaAnswer(12, inviter.Character.strCharacterName));
            SendMovieInfo(session);
        }

        private static NetPacket_IntString CinemaAnswer(int code, string name)
        {
            NetPacket_IntString answer = new NetPacket_IntString((ushort)NetPacketDef.CinemaResponseInvite);
            answer.nValue = code;
            answer.strValue = name;
            return answer;
        }

        /// <summary>
        /// Brings the programme up to now: the start of the showing goes to those waiting in the
        /// hall (StartPlayMovie), its end to the viewers (ExitCinema), and then the next movie is
        /// the current one.
        /// </summary>
        private void CinemaTick()
        {
            CinemaProgramme p = World.Cinema;
            DateTime now = DateTime.Now;
            if (!p.StartSent && now >= p.Start && now < p.End)
            {
                p.StartSent = true;
                foreach (ClientSession viewer in World.InScene(World.CinemaSceneKey))
                {
                    viewer.Send(NetPacketDef.StartPlayMovie, Wire.NewBody());
                }
            }
            while (now >= p.End)
            {
                foreach (ClientSession viewer in World.InScene(World.CinemaSceneKey))
                {
                    viewer.Send(NetPacketDef.ExitCinema, Wire.NewBody());
                }
                p.Next();
            }
            ScheduleCinema();
        }

        /// <summary>
        /// Wakes the cinema at the next start or end of a showing.
        /// </summary>
        private void ScheduleCinema()
        {
            CinemaProgramme p = World.Cinema;
            DateTime now = DateTime.Now;
            DateTime next = now < p.Start ? p.Start : p.End;
            long due = Math.Max(0, (long)(next - now).TotalMilliseconds) + 50;
            if (cinemaTimer == null)
            {
                cinemaTimer = new Timer(state =>
                {
                    if (!running)
                    {
                        return;
                    }
                    lock (World)
                    {
                        CinemaTick();
                    }
                });
            }
            cinemaTimer.Change(due, Timeout.Infinite);
        }
    }
}
