/*
 * Forwards an NGUI click to UIManager.Controller.OnEvent with the configured UI type and event
 * index. The click is skipped while the controller is null.
 */
using UnityEngine;

using GarviTor.UI;
using GarviTor.Manager;

public class UIEvent_UIController : MonoBehaviour {
	public UIType uiType = UIType.UIT_Unknown;
    public UIEventIndex uiEventIndex = UIEventIndex.UIEI_Unknown;

    void OnClick () 
    {
        if (GarviTor.Game.Instance().UIManager.Controller != null)
        {
            GarviTor.Game.Instance().UIManager.Controller.OnEvent(uiType, uiEventIndex);
        }

    }



}
