/*
 * Sends game requests as packets: entering the game, a selection number, an attack on a target ID
 * and a lock position. It binds no reply events. Init must run before DefaultSelectedGoodsID is
 * read, since the auto-property holds 0 until Init sets it to -1.
 */
using System;
using GarviTor.Common;
using GarviTor.Net;
using GarviTor.Unit;
using GarviTor.UI;
using UnityEngine;

namespace GarviTor.Manager
{
    public class SydeNo
    {
        public Int32 DefaultSelectedGoodsID
        {
            get;
            set;
        }
        public SydeNo()
        {

        }

        public void Init()
        {
            DefaultSelectedGoodsID = -1;
        }

        public void RequestEnterGame()
        {
            NetPacket_Null packet = new NetPacket_Null((ushort)NetPacketDef.EnterDmmGameRequest);
            Game.Instance().SendPacket(packet);
            // The server's scene switch follows; as any switch of scene it puts the player where the server says.
            Game.Instance().CharacterManager.ChiefRoleSwitchScene = true;
        }

        /// <summary>
        /// fN goes out unchanged as the packet's int, with no range check here.
        /// </summary>
        public void ClientChangeModelSeleN(int fN)
        {
            NetPacket_Int packet = new NetPacket_Int((ushort)NetPacketDef.DmmReceiveSeleRequest);
            packet.nValue = fN;
            Game.Instance().SendPacket(packet);
        }

        /// <summary>
        /// Writes a fixed line to the Unity console before sending.
        /// </summary>
        public void ClientAttack(String TargetID)
        {
            MonoBehaviour.print("开枪");
            NetPacket_String packet = new NetPacket_String((ushort)NetPacketDef.DmmReceiveAttackRequest);
            packet.strValue = TargetID;
            Game.Instance().SendPacket(packet);
        }

        public void ClientSendLockPos(int fN)
        {
            NetPacket_Int packet = new NetPacket_Int((ushort)NetPacketDef.DmmReceiveLockPosRequest);
            packet.nValue = fN;
            Game.Instance().SendPacket(packet);
        }
    }
}
