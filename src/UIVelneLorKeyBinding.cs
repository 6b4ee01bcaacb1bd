/*
 * Binds a game key to this NGUI widget: when the InputManager reports that key released, the
 * widget is either sent OnClick or made the selected object. Start maps the inspector key once to
 * the InputManager's key type, and the release event is handled from Start until OnDestroy.
 */
using UnityEngine;
using GarviTor;

/// <summary>
/// Key binding functionality. Attaching this to a game object will make it respond to the specified key codes.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Velnelor Key Binding")]
public class UIVelneLorKeyBinding : MonoBehaviour
{
	public enum Action
	{
		PressAndClick,
		Select,
	}

	public Action action;
	public GameKey keyCode = GameKey.Unknown;

    GarviTor.Manager.InputManager.GameKey velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.Unknown;

    void Start()
    {
        // Removing before adding leaves a single subscription for this handler.
        Game.Instance().InputManager.EvnOnGameKeyRelease -= HandleEvnOnGameKeyRelease;
        Game.Instance().InputManager.EvnOnGameKeyRelease += HandleEvnOnGameKeyRelease;

        // Translates the inspector key into the InputManager key type; any value not listed leaves
        // velneLorKeyCode at Unknown.
        switch (keyCode)
        {
            case GameKey.GK_ArrowUp:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.GK_ArrowUp;
                break;
            case GameKey.GK_ArrowDown:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.GK_ArrowDown;
                break;
            case GameKey.GK_ArrowLeft:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.GK_ArrowLeft;
                break;
            case GameKey.GK_ArrowRight:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.GK_ArrowRight;
                break;
            case GameKey.GK_ArrowCenter:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.GK_ArrowCenter;
                break;
            case GameKey.GK_Menu:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.GK_Menu;
                break;
            case GameKey.GK_Ok:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.GK_Ok;
                break;
            case GameKey.GK_Back:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.GK_Back;
                break;
            case GameKey.GK_AllKeyRelease:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.GK_AllKeyRelease;
                break;
            case GameKey.Unknown:
                velneLorKeyCode = GarviTor.Manager.InputManager.GameKey.Unknown;
                break;
        }
    }

    void OnDestroy()
    {
        Game.Instance().InputManager.EvnOnGameKeyRelease -= HandleEvnOnGameKeyRelease;
    }

    void HandleEvnOnGameKeyRelease(GarviTor.Manager.InputManager.GameKey key)
    {
        // Keys mapped to Unknown, GK_AllKeyRelease or GK_ArrowCenter never trigger the widget, so
        // a binding to any of these has no effect.
        if (velneLorKeyCode == GarviTor.Manager.InputManager.GameKey.Unknown)
        {
            return;
        }
        
        if (velneLorKeyCode == GarviTor.Manager.InputManager.GameKey.GK_AllKeyRelease)
        {
            return;
        }
        
        if (velneLorKeyCode == GarviTor.Manager.InputManager.GameKey.GK_ArrowCenter)
        {
            return;
        }

        
        if (action == Action.PressAndClick)
        {
            // While an NGUI input field has focus, key releases are not turned into clicks.
            if (UICamera.inputHasFocus)
                return;
            // Points UICamera's controller touch at this object so the OnClick handler sees a
            // touch aimed here. The touch and the Mouse scheme are set on every release, whether
            // or not the key matches.
            UICamera.currentTouch = UICamera.controller;
            UICamera.currentScheme = UICamera.ControlScheme.Mouse;
            UICamera.currentTouch.current = gameObject;

            if (key == velneLorKeyCode)
            {
                UICamera.Notify(gameObject, "OnClick", null);
            }
            // Clears the touch target afterwards so the controller touch does not stay pointed at
            // this object.
            UICamera.currentTouch.current = null;
        }
        else if (action == Action.Select)
        {
            // Select mode moves NGUI's selection to this widget on a matching release, and the
            // input-focus check does not apply here.
            if (key == velneLorKeyCode)
            {
                UICamera.selectedObject = gameObject;
            }
        }
    }
}
