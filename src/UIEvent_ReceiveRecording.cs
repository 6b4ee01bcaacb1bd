/*
 * On click, sends an AskOwnerVoiceUrl packet carrying hostName.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Net;

public class UIEvent_ReceiveRecording : MonoBehaviour {

	public string hostName;

    void OnClick()
    {
		NetPacket_String pkt = new NetPacket_String((ushort)NetPacketDef.AskOwnerVoiceUrl);
		pkt.strValue = hostName;
		Game.Instance().SendPacket(pkt);
    }
}
