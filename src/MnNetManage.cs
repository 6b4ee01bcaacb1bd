/*
 * Sends game results to the server through the GarviTor Game singleton: the final score when the
 * game is cleared, the character's current HP, and the score after each kill.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Net;

public class MnNetManage : MonoBehaviour
{
	public static MnNetManage NetNode;
	void Awake()
	{
		MnNetManage.NetNode = this;
	}
	public void ClientClearanceGame()
	{
		NetPacket_IntInt intIntPacket = new NetPacket_IntInt ((ushort)NetPacketDef.FinishDaJiangShi);
		intIntPacket.nFirst = MnGameData.DataNode.UserState.Score;
		Game.Instance ().SendPacket (intIntPacket);
	}
	public void ClientPAttack()
	{		
		NetPacket_Int intRecvPacket = new NetPacket_Int((ushort)NetPacketDef.Ping3_DJS_Hp);
		intRecvPacket.nValue = MnSceneProperty.SceneNode.CharacterNode.Hp;
		Game.Instance().SendPacket(intRecvPacket);
	}
	public void ClientKillMonster()
	{
		NetPacket_Int intRecvPacket = new NetPacket_Int((ushort)NetPacketDef.Ping4_DJS_Score);
		intRecvPacket.nValue = MnGameData.DataNode.UserState.Score;
		Game.Instance().SendPacket(intRecvPacket);
	}


}
