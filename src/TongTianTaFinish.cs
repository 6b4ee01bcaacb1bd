using UnityEngine;
using GarviTor.Net;
using GarviTor.UI;

/// <summary>
/// Finish trigger: a Player-tagged collider entering sends TongTianFinish with the sort ID and the
/// time taken from the UI_TongTianTime window. It then hides itself and clears
/// UI_TongTianTime.playing.
/// </summary>
public class TongTianTaFinish : MonoBehaviour 
{
	public GameObject prefabFinish;
	public int nSortID = 0;
	
	void Start () 
	{
	
	}
	
	public void SetSortID( int nID )
	{
		nSortID = nID;
	}

	
	void Update () 
	{
	
	}
	
	void OnTriggerEnter( Collider collider )
	{
		if( collider.tag != "Player" )
			return; 

        NetPacket_IntInt msg = new NetPacket_IntInt((ushort)NetPacketDef.TongTianFinish);
        msg.nFirst = nSortID;
        // The UI_TongTianTime window has to be available from GetUI, or the `as` cast gives null
        // here.
        msg.nSecond = (int)(GarviTor.Game.Instance().UIManager.Controller.GetUI(UIType.UIT_TongTianTime) as UI_TongTianTime).myTime;
        GarviTor.Game.Instance().SendPacket(msg);

		gameObject.SetActive(false);
        UI_TongTianTime.playing = false;
	}
}
