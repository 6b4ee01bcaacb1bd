/*
 * When a collider tagged Player enters this trigger, it asks the scene manager to enter a random
 * house if EnterPlayerHouse is set, and to enter TargetScene otherwise.
 */
using UnityEngine;
using GarviTor.Manager;

public class SceneSwitcher : MonoBehaviour
{
    public GameSceneType TargetScene;
    public bool EnterPlayerHouse = false;
    void OnTriggerEnter(Collider co)
    {
        if (co.tag == "Player")
        {
            if (EnterPlayerHouse)
            {
                GarviTor.Game.Instance().GameSceneManager.EnterRandomHouse();
            }
            else
            {
                GarviTor.Game.Instance().GameSceneManager.EnterScene(TargetScene, false);
            }
        }
    }
}
