// Stands in for NGUI's UICamera as the game modified it: messages, selection, hover, control scheme.
using System.Collections.Generic;
using UnityEngine;

public partial class UICamera : MonoBehaviour
{
    public enum ControlScheme
    {
        Mouse,
        Touch,
        Controller,
    }

    public enum ClickNotification
    {
        None,
        Always,
        BasedOnDelta,
    }

    /// <summary>
    /// One pointer: what it is over and whether its release still counts as a click.
    /// </summary>
    public partial class MouseOrTouch
    {
        public GameObject current;
        public GameObject pressed;
        public ClickNotification clickNotification = ClickNotification.Always;
    }

    public static ControlScheme currentScheme = ControlScheme.Mouse;

    /// <summary>
    /// The pointer of the event being sent; the controller's pointer is `controller`.
    /// </summary>
    public static MouseOrTouch currentTouch = null;
    public static MouseOrTouch controller = new MouseOrTouch();

    /// <summary>
    /// Game addition: the object about to be selected while OnSelect(false) goes to the old one.
    /// </summary>
    public static GameObject nextSelection = null;

    /// <summary>
    /// Game addition: set by the 3D message box when it is answered.
    /// </summary>
    public static bool MouseDone = false;

    // Game additions: the camera's mode switches.
    public bool VRMode = false;
    public bool useVelneLorController = false;

    public bool useTouch = true;

    static List<UICamera> mList = new List<UICamera>();
    static GameObject mCurrentSelection = null;
    static GameObject mHover = null;
    static bool mInputFocus = false;
    static bool mNotifying = false;
    static bool mChangingSelection = false;
    static GameObject mPendingSelection = null;
    static bool mSelectionPending = false;
    static bool mApplyingSelection = false;
    static bool mSelectionHidden = false;

    /// <summary>
    /// The selected object. Setting it sends OnSelect(false) to the old one (with nextSelection
    /// naming the new one) and then OnSelect(true) to the new one; while a camera is enabled the
    /// change is made at the start of its next Update, the last one set winning. A hidden object
    /// stays selected, as in NGUI: OnSelect(true) and the keys reach it once it is shown.
    /// </summary>
    public static GameObject selectedObject
    {
        get
        {
            return mCurrentSelection;
        }
        set
        {
            if (mList.Count > 0 && !mApplyingSelection)
            {
                mPendingSelection = value;
                mSelectionPending = true;
                return;
            }
            if (mChangingSelection)
            {
                // A change made while one is under way takes its place.
                nextSelection = value;
                return;
            }
            if (mCurrentSelection == value) return;
            mChangingSelection = true;
            try
            {
                nextSelection = value;
                if (mCurrentSelection != null) Send(mCurrentSelection, "OnSelect", false);
                mCurrentSelection = nextSelection;
                nextSelection = null;
                mInputFocus = mCurrentSelection != null && mCurrentSelection.GetComponent<UIInput>() != null;
            }
            finally
            {
                nextSelection = null;
                mChangingSelection = false;
            }
            if (mCurrentSelection != null) Send(mCurrentSelection, "OnSelect", true);
            mSelectionHidden = mCurrentSelection != null && !NGUITools.GetActive(mCurrentSelection);
        }
    }

    /// <summary>
    /// The object the pointer is over. Setting it sends OnHover(false) to the old one and
    /// OnHover(true) to the new one.
    /// </summary>
    public static GameObject hoveredObject
    {
        get
        {
            if (mHover != null && !NGUITools.GetActive(mHover)) mHover = null;
            return mHover;
        }
        set
        {
            if (mHover == value) return;
            GameObject old = mHover;
            mHover = value;
            if (old != null) Send(old, "OnHover", false);
            if (mHover != null) Send(mHover, "OnHover", true);
        }
    }

    /// <summary>
    /// True while the selected object is an active text input.
    /// </summary>
    public static bool inputHasFocus
    {
        get
        {
            if (mInputFocus)
            {
                if (mCurrentSelection != null && mCurrentSelection.activeInHierarchy) return true;
                mInputFocus = false;
            }
            return false;
        }
    }

    /// <summary>
    /// Whether the object shows as highlighted under the current scheme: hovered for the mouse,
    /// selected for the controller.
    /// </summary>
    public static bool IsHighlighted(GameObject go)
    {
        if (go == null) return false;
        if (currentScheme == ControlScheme.Controller) return selectedObject == go;
        return hoveredObject == go;
    }

    void OnEnable()
    {
        mList.Add(this);
    }

    void OnDisable()
    {
        mList.Remove(this);
    }

    /// <summary>
    /// Keys for the selected object, as NGUI's keyboard and controller input (done once a frame by
    /// the first enabled camera): the arrows go to it as OnKey, Return presses and then clicks it.
    /// In VR mode (game addition) the pointer is the middle of the view: the nearest collider
    /// straight ahead of this camera is hovered; out of VR mode nothing is.
    /// </summary>
    void Update()
    {
        if (mList.Count == 0 || mList[0] != this) return;
        if (mSelectionPending)
        {
            mSelectionPending = false;
            mApplyingSelection = true;
            selectedObject = mPendingSelection;
            mApplyingSelection = false;
        }
        RaycastHit hit;
        hoveredObject = VRMode && Physics.Raycast(new Ray(transform.position, transform.forward), out hit) ? hit.collider.gameObject : null;
        if (inputHasFocus) return;
        GameObject sel = selectedObject;
        if (mSelectionHidden && NGUITools.GetActive(sel))
        {
            // Shown at last: it learns now that it is selected.
            mSelectionHidden = false;
            Send(sel, "OnSelect", true);
        }
        if (sel == null) return;

        if (Input.GetKeyDown(KeyCode.Return))
        {
            currentScheme = ControlScheme.Controller;
            currentTouch = controller;
            controller.current = sel;
            controller.pressed = sel;
            controller.clickNotification = ClickNotification.Always;
            Notify(sel, "OnPress", true);
            currentTouch = null;
        }
        if (Input.GetKeyUp(KeyCode.Return))
        {
            currentTouch = controller;
            controller.current = sel;
            Notify(sel, "OnPress", false);
            if (controller.pressed == sel && controller.clickNotification != ClickNotification.None)
            {
                Notify(sel, "OnClick", null);
            }
            controller.pressed = null;
            controller.current = null;
            currentTouch = null;
        }

        KeyCode[] arrows = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow };
        foreach (KeyCode key in arrows)
        {
            if (Input.GetKeyDown(key) && selectedObject != null)
            {
                currentScheme = ControlScheme.Controller;
                Notify(selectedObject, "OnKey", key);
            }
        }
    }

    /// <summary>
    /// Sends the message to an active object as NGUI does (no error without a receiver). A
    /// Notify made while another is being delivered is dropped, as in NGUI.
    /// </summary>
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (mNotifying) return;
        mNotifying = true;
        try
        {
            Send(go, funcName, obj);
        }
        finally
        {
            mNotifying = false;
        }
    }

    static void Send(GameObject go, string funcName, object obj)
    {
        if (NGUITools.GetActive(go))
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }
}
