/*
 * Forwards an NGUI click on this object to UIManager.OnEvent with the configured UI type and event
 * index. Nothing happens when no manager exists.
 */
using UnityEngine;

using GarviTor.UI;
using GarviTor.Manager;

public class UIEvent : MonoBehaviour {
    public UIType uiType = UIType.UIT_Unknown;
    public UIEventIndex uiEventIndex = UIEventIndex.UIEI_Unknown;

	void OnClick () {
        UIManager uiManager = GarviTor.Game.Instance().UIManager;
        if (uiManager != null)
            uiManager.OnEvent(uiType, uiEventIndex);
	}
}
