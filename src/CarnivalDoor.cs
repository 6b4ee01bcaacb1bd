/*
 * Sends one EnterMazeRequest carrying TargetID when an object tagged Player enters this trigger
 * while the game state is None. sendRequest blocks repeats until something leaves.
 */
using UnityEngine;

using GarviTor;
using GarviTor.Net;
using GarviTor.Common;
using GarviTor.Manager;

public class CarnivalDoor : MonoBehaviour {

    public int TargetID;
    private bool sendRequest = false;
    
    void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            if (Game.Instance().StateManager.State == GameState.None && sendRequest == false)
            {
                NetPacket_Int packet         = new NetPacket_Int((ushort)NetPacketDef.EnterMazeRequest);
                packet.nValue                = TargetID;
                Game.Instance().SendPacket(packet);
                sendRequest = true;
            }
        }
    }

    void OnTriggerExit(Collider co)
    {
        // Cleared when any collider leaves, not only the player, which allows the next request.
        sendRequest = false;
    }
}
