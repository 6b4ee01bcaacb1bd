using UnityEngine;
using GarviTor;
using GarviTor.Net;

public class UIEvent_ReceiveRecording : MonoBehaviour {

	public string hostName;

    void OnClick()
    {
		NetPacket_String pkt = new NetPacket_String((ushort)NetPacketType.NPT_OW_ReadMail);
		pkt.strValue = hostName;
		Game.Instance().SendPacket(pkt);
    }
}
