using UnityEngine;
using GarviTor;
using GarviTor.UI;
using GarviTor.Manager;

/// <summary>
/// Enters the scene set in type whenever a Player-tagged collider enters.
/// </summary>
public class Trigger_EnterScene : MonoBehaviour {
    public GameSceneType type;

    void OnTriggerEnter(Collider co)
    {
        if (co.tag == "Player")
        {
            Game.Instance().GameSceneManager.EnterScene(type, false);
        }
    }
}
