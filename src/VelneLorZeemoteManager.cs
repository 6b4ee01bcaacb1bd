/*
 * Turns controller messages that arrive as strings into game input. Button names passed to
 * ZeemoteDownBtn and ZeemoteUpBtn are mapped to InputManager.VelneLorKey codes, which are raised
 * through two static events, and the directional, OK, Back and Menu buttons also fire matching
 * UnityEvents set in the Inspector. onResume_IsVelneLor decides whether input is accepted at all,
 * and ZeemoteStatus tracks connection reports. Every accepted event is also appended to the static
 * state log.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using GarviTor;
using GarviTor.Manager;

public class VelneLorZeemoteManager : MonoBehaviour
{
    /// <summary>
    /// Set to the latest instance in Awake with no check for an existing one, so another instance
    /// replaces it.
    /// </summary>
    public static VelneLorZeemoteManager Instance;

    private bool connect;
    /// <summary>
    /// Static, so it is shared by all instances and survives scene loads; both button handlers read
    /// it, and only onResume_IsVelneLor writes it here.
    /// </summary>
    public static bool velneLorControllerEnable = false;
    public static bool m_bIsVelneLorUser = false;

    public UnityEvent UpBnOk;
    public UnityEvent UpBnBack;
    public UnityEvent UpBnMenu;
    public UnityEvent UpBnLeft;
    public UnityEvent UpBnRight;
    public UnityEvent UpBnUp;
    public UnityEvent UpBnDown;

    public UnityEvent DownBnOk;
    public UnityEvent DownBnBack;
    public UnityEvent DownBnMenu;
    public UnityEvent DownBnLeft;
    public UnityEvent DownBnRight;
    public UnityEvent DownBnUp;
    public UnityEvent DownBnDown;
    public UnityEvent UpAllDirection;

    private static Dictionary<string, int> dicButton;
    private static Dictionary<string, int> dicStick;
    private static Dictionary<string, int> dicPress;

    /// <summary>
    /// Nothing in this class clears it, so it grows with every accepted button event.
    /// </summary>
    public static string state = string.Empty;


    void Awake()
    {
        Instance = this;
    }

    public void FixedUpdate()
    {

    }

    public void ZeemoteKeyDir(string strPara)
    {
        int comma = strPara.IndexOf(",");
        if (comma < 0)
        {
            return;
        }
    }

    /// <summary>
    /// 响应key的点击事件
    /// </summary>
    /// <param name="currentButton"></param>
    public void ZeemoteUpBtn(string currentButton)
    {
        // Button events are ignored until onResume_IsVelneLor sets velneLorControllerEnable.
        if (!velneLorControllerEnable)
            return;
        state += "Button up: ";
        // No separator follows the name, so entries run together, e.g. "Button up: OKButton down:
        // A".
        state += currentButton;

        // Unknown marks an unmatched name: no UnityEvent fires and the static event below is
        // skipped.
        InputManager.VelneLorKey bfKey = InputManager.VelneLorKey.Unknown;
        switch (currentButton)
        {
            case ("OK"):
                Debug.Log("=============ZeemoteUpBtn 1");
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Ok;
                this.UpBnOk.Invoke();
                break;
            case ("BACK"):
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Back;
                this.UpBnBack.Invoke();
                break;
            case ("MENU"):
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Menu;
                this.UpBnMenu.Invoke();
                break;
            case ("LEFT_BUTTON"):
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Left;
                this.UpBnLeft.Invoke();
                break;
            case ("RIGHT_BUTTON"):
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Right;
                this.UpBnRight.Invoke();
                break;
            case ("UP_BUTTON"):
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Up;
                this.UpBnUp.Invoke();
                break;
            case ("DOWN_BUTTON"):
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Down;
                this.UpBnDown.Invoke();
                break;
            //按键ABCD    
            case "A":
                // A and D both act as OK, B as Menu and C as Back, and these four raise only the
                // static event, no UnityEvent.
                Debug.Log("=============ZeemoteUpBtn A 1");
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Ok;
                break;
            case "B":
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Menu;
                break;
            case "C":
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Back;
                break;
            case "D":
                bfKey = InputManager.VelneLorKey.BFK_KeyUp_Ok;
                break;


        }

        // The null check avoids invoking an event with no subscribers, which would throw.
        if (bfKey != InputManager.VelneLorKey.Unknown && EvnVelneLorStickButtonRelease != null)
        {
            EvnVelneLorStickButtonRelease(bfKey);
        }
    }


    /// <summary>
    /// Same as ZeemoteUpBtn but with press codes; CENTER_POSITION, handled only here, maps to
    /// BFK_Center and fires UpAllDirection.
    /// </summary>
    public void ZeemoteDownBtn(string currentBtn)
    {
        if (!velneLorControllerEnable)
            return;

        state += "Button down: ";
        state += currentBtn;
        InputManager.VelneLorKey bfKey = InputManager.VelneLorKey.Unknown;
        switch (currentBtn)
        {
            case ("OK"):
                Debug.Log("=============ZeemoteDownBtn 1");
                bfKey = InputManager.VelneLorKey.BFK_Ok;
                this.DownBnOk.Invoke();
                break;
            case ("BACK"):
                bfKey = InputManager.VelneLorKey.BFK_Back;
                this.DownBnBack.Invoke();
                break;
            case ("MENU"):
                bfKey = InputManager.VelneLorKey.BFK_Menu;
                this.DownBnMenu.Invoke();
                break;
            case ("LEFT_BUTTON"):
                bfKey = InputManager.VelneLorKey.BFK_Left;
                this.DownBnLeft.Invoke();
                break;
            case ("RIGHT_BUTTON"):
                bfKey = InputManager.VelneLorKey.BFK_Right;
                this.DownBnRight.Invoke();
                break;
            case ("UP_BUTTON"):
                bfKey = InputManager.VelneLorKey.BFK_Up;
                this.DownBnUp.Invoke();
                break;
            case ("DOWN_BUTTON"):
                bfKey = InputManager.VelneLorKey.BFK_Down;
                this.DownBnDown.Invoke();
                break;
            case ("CENTER_POSITION"):
                bfKey = InputManager.VelneLorKey.BFK_Center;
                this.UpAllDirection.Invoke();
                break;
            //按键ABCD


            case "A":
                Debug.Log("=============ZeemoteDownBtn A 1");
                bfKey = InputManager.VelneLorKey.BFK_Ok;
                break;
            case "B":
                bfKey = InputManager.VelneLorKey.BFK_Menu;
                break;
            case "C":
                bfKey = InputManager.VelneLorKey.BFK_Back;
                break;
            case "D":
                bfKey = InputManager.VelneLorKey.BFK_Ok;
                break;


        }


        // As in ZeemoteUpBtn, an Unknown key or an event with no subscribers skips the press
        // event.
        if (bfKey != InputManager.VelneLorKey.Unknown && EvnVelneLorStickButtonPressed != null)
        {
            EvnVelneLorStickButtonPressed(bfKey);
        }
    }
    /// <summary>
    /// This updates only connect, not velneLorControllerEnable, so a status change affects input
    /// only after the next onResume_IsVelneLor. Unlisted status strings leave connect unchanged.
    /// </summary>
    public void ZeemoteStatus(string currentStatus)
    {
        switch (currentStatus)
        {
            // The status string must match exactly as spelled here.
            case ("CONNECT_SUCCED"):
                connect = true;
                break;
            case ("CONNECT_FAILED"):
                connect = false;
                break;
            case ("BLUETOOTH_OPEN_FAILED"):
                connect = false;
                break;


        }
    }

    public void onResume_IsVelneLor(string strIsVelneLor)
    {
        // Resuming in the cinema scene closes all UI and restarts playback through the controller
        // found by tag, before the connection state is checked.
        if (Application.loadedLevelName == GameSceneManager.SCENE_LEVEL_NAME_CINEMA)
        {
            Game.Instance().UIController.CloseAllUI();
            GameObject.FindGameObjectWithTag(Game.GAME_SCENE_CONTROLLER_TAG_NAME).GetComponent<CinemaController>().RePlay();
        }
        Debug.Log("=================onResume_IsVelneLor:" + strIsVelneLor);
        // Only the exact string "true" counts; "True" or "1" give false unless the listener check
        // below restores it.
        connect = (strIsVelneLor == "true") ? true : false;
        // A listening ZeemoteManager.z counts as connected even when the argument says otherwise;
        // the null check makes a missing one leave connect false.
        if (!connect && ZeemoteManager.z != null && ZeemoteManager.z.IsListening())
        {
            connect = true;
            Debug.Log("=================onResume_IsVelneLor: IsListening velnelor 1.");
        }
        velneLorControllerEnable = connect;
    }


    /// <summary>
    /// Static, so listeners can subscribe without a reference to Instance, and subscriptions are
    /// not tied to this component's lifetime.
    /// </summary>
    public static event Delegate_VelneLorStick_ButtonPressed EvnVelneLorStickButtonPressed;
    public static event Delegate_VelneLorStick_ButtonRelease EvnVelneLorStickButtonRelease;
}
