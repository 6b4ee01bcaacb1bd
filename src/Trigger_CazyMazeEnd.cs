using UnityEngine;
using GarviTor;
using GarviTor.UI;

/// <summary>
/// Each time a Player-tagged collider enters, opens the maze result window with the controller's
/// current TimeTick.
/// </summary>
public class Trigger_CazyMazeEnd : MonoBehaviour
{
    public CazyMazeController controller;

    void OnTriggerEnter(Collider co)
    {
        if (co.tag == "Player")
        {
            Game.Instance().UIController.OpenUI(UIType.UIT_CazyMazeGameResult, new UI_CazyMazeGameResult_Parameter(
                controller.TimeTick), null);
        }
    }
}
