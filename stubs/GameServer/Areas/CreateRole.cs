// The game server stand-in, role creation: the dress catalogue and the new character (CreateRole.cs).
using System;
using GarviTor.Common;
using GarviTor.Net;

namespace GarviTor.GameServer
{
    public partial class GameServer
    {
        /// <summary>
        /// House a new character lives in: HomeGirl1 (51) for a woman, HomeBoy1 (1) for a man.
        /// </summary>
        public const uint FirstHouseWoman = 51;
        public const uint FirstHouseMan = 1;

        /// <summary>
        /// Sent empty by CreateRole, NormalScene (no dress data yet), DressingRoom and
        /// AddChiefSaidServant; the reply is the whole catalogue and the head icons.
        /// </summary>
        [Handles(NetPacketDef.GetCreateRoleDressInfo)]
        private void OnGetCreateRoleDress(ClientSession session, SerialStream body)
        {
            NetPacket_CreateRoleDress reply = new NetPacket_CreateRoleDress((ushort)NetPacketDef.GetCreateRoleDressInfo);
            reply.arrayDressInfo.AddRange(World.Data.Dress);
            reply.arrayHeadIcon.AddRange(World.Data.HeadIcons);
            session.Send(reply);
        }

        /// <summary>
        /// CreateRole.CreateRoleSend: the chosen dress ids, sex (1 woman, 2 man), head icon, photo
        /// address and name. Reply CreateNewCharacter (result 0) and EnterLastScene in the new
        /// character's own house; or Error NewHero with the reason.
        /// </summary>
        [Handles(NetPacketDef.CreateNewCharacter)]
        private void OnCreateCharacter(ClientSession session, SerialStream body)
        {
            NetPacket_CharacterInfo request = new NetPacket_CharacterInfo();
            request.OnRead(body);
            CharacterInfo wanted = request.characterInfo;
            Account account = session.Account;
            if (account == null)
            {
                SendError(session, ErrorDef.NewHero, "请先登录");
                return;
            }
            if (account.Character != null)
            {
                SendError(session, ErrorDef.NewHero, "已经有角色了");
                return;
            }
            string name = (wanted.strCharacterName ?? string.Empty).Trim();
            if (name.Length == 0)
            {
                SendError(session, ErrorDef.NewHero, "角色名不能为空");
                return;
            }
            if (World.FindAccountByCharacter(name) != null)
            {
                SendError(session, ErrorDef.NewHero, "角色名已存在");
                return;
            }

            CharacterInfo c = World.GiveCharacter(account, wanted, name);

            NetPacket_CharacterInfo done = new NetPacket_CharacterInfo((ushort)NetPacketDef.CreateNewCharacter);
            done.characterInfo = Wire.Copy(c);
            done.nResult = 0;
            session.Send(done);
            SendEnterLastScene(session);
        }
    }
}
