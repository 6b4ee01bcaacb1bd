using UnityEngine;
using GarviTor;
using GarviTor.UI;

public class Trigger_MoviePriview : MonoBehaviour {
    public Transform m_transUIPos;

	// Use this for initialization
	void Start () {
        // The handler is added once in Start and removed in OnDestroy. Every preview reply
        // opens the UI at m_transUIPos, whether or not the player is still inside.
        GarviTor.Game.Instance().MessageProcessor.EvnOnGetMoviePreview += new MessageProcessor.Delegate_OnGetMoviePreview(HandleEvnOnGetMoviePreview);
	}

    void OnDestroy()
    {
        GarviTor.Game.Instance().MessageProcessor.EvnOnGetMoviePreview -= new MessageProcessor.Delegate_OnGetMoviePreview(HandleEvnOnGetMoviePreview);
    }

    void OnTriggerEnter(Collider co)
    {
        if (co.tag == "Player")
        {
            // Entering only sends a request. The board is opened later by
            // HandleEvnOnGetMoviePreview when the reply arrives.
            GarviTor.Net.NetPacket_Null msg = new GarviTor.Net.NetPacket_Null((ushort)GarviTor.Net.NetPacketDef.GetMoviePreview);
            GarviTor.Game.Instance().SendPacket(msg);
        }
    }

    void OnTriggerExit(Collider co)
    {
        if (co.tag == "Player")
        {
            // The close is guarded so that leaving before a reply arrives does not close a UI that
            // was never opened.
            if (GarviTor.Game.Instance().UIController.ContainUI(UIType.UIT_Cinema_MoviePreview))
            {
                GarviTor.Game.Instance().UIController.CloseUI(UIType.UIT_Cinema_MoviePreview);
            }
        }
    }

    void HandleEvnOnGetMoviePreview(System.Collections.Generic.List<GarviTor.Common.MovieInfo> listMovieInfoes, int nSeek)
    {
        GarviTor.Game.Instance().UIController.OpenUI(UIType.UIT_Cinema_MoviePreview, new UI_Cinema_MoviePreviewParameter(listMovieInfoes, nSeek), m_transUIPos);
    }
}
