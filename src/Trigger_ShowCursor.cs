using UnityEngine;
using GarviTor;

/// <summary>
/// Shows the cursor when any collider enters and hides it when any collider leaves; no tag is
/// checked.
/// </summary>
public class Trigger_ShowCursor : MonoBehaviour {

    void OnTriggerEnter(Collider co)
    {
        RayCast.ShowCursor();
    }

    void OnTriggerExit(Collider co)
    {
        RayCast.HideCursor();
    }
}
