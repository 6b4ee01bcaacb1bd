/*
 * Runs onClick when the arrow key matching direction is pressed while ObjectButton is in its hover
 * state. A key release seen while the button is hovered arms pressValid, and each firing disarms
 * it, so every firing needs a fresh release first.
 */
using UnityEngine;
using System.Collections.Generic;
using GarviTor.Manager;

public class UI_ArrowClickedDirection : MonoBehaviour {
    public enum ArrowDirection
    {
        AD_H_Left = 0,
        AD_H_Right,
        AD_V_Up,
        AD_V_Down,
        Unknown,
    }

    /// <summary>
    /// Unknown matches no key, so onClick never runs for it.
    /// </summary>
    public ArrowDirection direction = ArrowDirection.Unknown;

    public UIButton ObjectButton;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Starts false, so a press does nothing until a release has been seen over the hovered button.
    /// </summary>
    bool pressValid = false;
    public static readonly string METHOD_NAME = "ArrowClickedDirection";

    // Use this for initialization
    void Start()
    {
        // These handlers are removed in OnDestroy.
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease += HandleEvnOnGameKeyRelease;
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyPressed += HandleEvnOnGameKeyPressed;
    }

    void OnDestroy()
    {
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyRelease -= HandleEvnOnGameKeyRelease;
        GarviTor.Game.Instance().InputManager.EvnOnGameKeyPressed -= HandleEvnOnGameKeyPressed;
    }

    void HandleEvnOnGameKeyPressed(InputManager.GameKey key)
    {
        // The press needs both the hover state and an armed flag; the direction then decides which
        // single arrow key counts.
        if (ObjectButton == null || ObjectButton.state != UIButtonColor.State.Hover || !pressValid)
            return;

        switch (direction)
	    {
	        case ArrowDirection.AD_H_Left:
                if (key == InputManager.GameKey.GK_ArrowLeft)
                {
                    EventDelegate.Execute(onClick);
                    pressValid = false;
                }
                break;
            case ArrowDirection.AD_H_Right:
                if (key == InputManager.GameKey.GK_ArrowRight)
                {
                    EventDelegate.Execute(onClick);
                    pressValid = false;
                }
                break;
            case ArrowDirection.AD_V_Up:
                if (key == InputManager.GameKey.GK_ArrowUp)
                {
                    EventDelegate.Execute(onClick);
                    pressValid = false;
                }
                break;
            case ArrowDirection.AD_V_Down:
                if (key == InputManager.GameKey.GK_ArrowDown)
                {
                    EventDelegate.Execute(onClick);
                    pressValid = false;
                }
                break;
	        default:
		        break;
	    }
    }


    void HandleEvnOnGameKeyRelease(InputManager.GameKey key)
    {
        // Any key release arms the next press, not only the matching arrow key.
        if (ObjectButton == null || ObjectButton.state != UIButtonColor.State.Hover)
            return;

        pressValid = true;
    }
	
	// Update is called once per frame
	void Update () {
	
	}
}
