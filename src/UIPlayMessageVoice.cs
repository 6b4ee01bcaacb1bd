/*
 * On click, plays parentItem's voice message and sends a TipinfoReadMail packet carrying its mail
 * ID. isPressed blocks further clicks for one second, even when there is no voice to play.
 */
using System.Collections;
using System.Collections.Generic;
using GarviTor;
using GarviTor.Manager;
using GarviTor.UI;
using GarviTor.Unit;
using GarviTor.Net;


public class UIPlayMessageVoice : UnityEngine.MonoBehaviour
{

	public MessageItem parentItem;
    private bool isPressed;

    void OnClick ()
    {
        if (!isPressed)
        {
            isPressed = true;
            StartCoroutine(Pressing());
            // The packet is sent only when a voice URL exists.
            if (parentItem != null && !string.IsNullOrEmpty(parentItem.VoiceURL))
            {
                Game.Instance().UnitManager.VoiceChatPlayer.SourceURL = parentItem.VoiceURL;
                Game.Instance().UnitManager.VoiceChatPlayer.Play();

                GarviTor.Net.NetPacket_Int64 npi = new GarviTor.Net.NetPacket_Int64((ushort)NetPacketDef.TipinfoReadMail);
                npi.nValue = parentItem.m_nMailID;
                Game.Instance().SendPacket(npi);
            }
        }
    }

    IEnumerator Pressing()
    {
        // Uses scaled time, so a zero time scale keeps the click blocked.
        yield return new UnityEngine.WaitForSeconds(1);
        isPressed = false;
    }


}
