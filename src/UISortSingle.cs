/*
 * Trigger zone for one leaderboard: a Player-tagged collider entering shows uiRoot and sends a
 * SortSingleList request with nSortID and nType; leaving hides uiRoot again.
 */
using UnityEngine;
using GarviTor;
using GarviTor.Net;
/// <summary>
/// 跑酷
/// </summary>
public class UISortSingle : MonoBehaviour {

    public GameObject uiRoot;

    public int nSortID = 0;
    public int nType = 0;

    public float speed = 1.0f;//传送带速度

	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

	}

	void OnTriggerEnter (Collider collider)
	{
		if (collider.tag == "Player") {
            uiRoot.SetActive(true);

            // nFirst carries nSortID and nSecond carries nType; a new request goes out on every
            // entry.
            NetPacket_IntInt packet = new NetPacket_IntInt((ushort)NetPacketDef.SortSingleList);
            packet.nFirst = nSortID;
            packet.nSecond = nType;
            Game.Instance().SendPacket(packet);
		}
	}

	void OnTriggerStay (Collider collider)
	{
        if (collider.tag == "Player")
        {
        }
	}

	void OnTriggerExit (Collider collider)
	{
		if (collider.tag == "Player") {
            TowardTarget(collider, false);
            uiRoot.SetActive(false);
		}
	}

	void TowardTarget(Collider collider,bool value)
	{
	}

}
