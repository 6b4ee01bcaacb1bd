/*
 * Scene hook for the TOFB activity. Start registers a back-key handler and a listener for the
 * server's in-activity reply, and OnDestroy removes both. When the loaded level index equals
 * LevelIndex, it sets ActivityMode from bossMode (1 boss, 0 normal). In normal mode only, it also
 * sends an empty request asking whether the player is in the activity. A reply of 0 sends the
 * player to SquareCliff.
 */
using UnityEngine;
using GarviTor;

public class TOFB : MonoBehaviour
{
    public int LevelIndex = 0;
    public bool bossMode = false;

	// Use this for initialization
	void Start ()
    {
        GarviTor.Game.Instance().UIManager.SetKeyBackFunc(DaultBackFunc);
        GarviTor.Game.Instance().MessageProcessor.EvnTOFBIsPlayerInActivity += HandleTOFBIsPlayerInActivity;
	}

    void OnDestroy()
    {
        // Passing null detaches the back-key handler set in Start.
        GarviTor.Game.Instance().UIManager.SetKeyBackFunc(null);
        GarviTor.Game.Instance().MessageProcessor.EvnTOFBIsPlayerInActivity -= HandleTOFBIsPlayerInActivity;
    }

    void HandleTOFBIsPlayerInActivity(int isInActivity)
    {
        if (isInActivity == 0)
        {
            GarviTor.Game.Instance().GameSceneManager.EnterScene(GarviTor.Manager.GameSceneType.SquareCliff);
        }
    }

    void OnLevelWasLoaded(int level)
    {
        if (LevelIndex == level)
        {
            GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.ActivityMode = bossMode ? 1 : 0;
            // Check has player history, ask for server when no.
            if (!bossMode)
            {
                GarviTor.Net.NetPacket_Null nullPacket = new GarviTor.Net.NetPacket_Null((ushort)GarviTor.Net.NetPacketDef.TOFBActivityIsPlayerInActivity);
                GarviTor.Game.Instance().SendPacket(nullPacket);
            }
        }
    }

    private void DaultBackFunc()
    {
        // The back key asks the activity logic for the player history instead of doing a default
        // back action.
        GarviTor.Game.Instance().UnitManager.TearOfFamousBrandLogic.OnRequestPlayerHistory();
    }
}
