/*
 * Forwards NGUI selection to the UI controller's OnSelectEvent only when the object gains focus.
 * Losing focus, or having no controller, does nothing.
 */
using UnityEngine;

using GarviTor.UI;
using GarviTor.Manager;

public class UIEvent_UISelect : MonoBehaviour
{
    public UIType uiType = UIType.UIT_Unknown;
    public UIEventIndex uiEventIndex = UIEventIndex.UIEI_Unknown;


    void OnSelect(bool bSelect)
    {
        if (GarviTor.Game.Instance().UIManager.Controller != null && bSelect == true)
        {
            GarviTor.Game.Instance().UIManager.Controller.OnSelectEvent(uiType, uiEventIndex);
        }

    }
}
