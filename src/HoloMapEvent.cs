/*
 * Sends the player to the chief's house when home is set, and otherwise into the scene of the
 * chosen type, through the game's scene manager.
 */
using UnityEngine;

public class HoloMapEvent : MonoBehaviour {
    public bool home = false;
    public GarviTor.Manager.GameSceneType type;

	public void ChangeSquare() {
        if (home)
        {
            GarviTor.Game.Instance().GameSceneManager.EnterChiefHouse();
        }
        else
        {
            GarviTor.Game.Instance().GameSceneManager.EnterScene(type, false);
        }
	}

}
