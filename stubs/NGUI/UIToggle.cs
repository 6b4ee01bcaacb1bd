// Stands in for NGUI's UIToggle: a checkbox or, with a group, a radio button; a click flips it.
using System.Collections.Generic;
using UnityEngine;

public partial class UIToggle : MonoBehaviour
{
    /// <summary>
    /// The enabled toggles, searched for the others of a group.
    /// </summary>
    public static List<UIToggle> list = new List<UIToggle>();

    /// <summary>
    /// The toggle whose onChange is running.
    /// </summary>
    public static UIToggle current;

    /// <summary>
    /// Toggles with the same non-zero group are exclusive: turning one on turns the others off.
    /// </summary>
    public int group = 0;
    public UIWidget activeSprite;
    public bool startsActive = false;
    public bool optionCanBeNone = false;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [System.NonSerialized] bool mIsActive = true;
    [System.NonSerialized] bool mStarted = false;

    public bool value
    {
        get { return mStarted ? mIsActive : startsActive; }
        set
        {
            if (!mStarted) startsActive = value;
            else if (group == 0 || value || optionCanBeNone) Set(value);
        }
    }

    void OnEnable()
    {
        list.Add(this);
    }

    void OnDisable()
    {
        list.Remove(this);
    }

    void Start()
    {
        mIsActive = !startsActive;
        mStarted = true;
        Set(startsActive);
    }

    void OnClick()
    {
        if (enabled) value = !value;
    }

    void Set(bool state)
    {
        if (mIsActive == state) return;

        if (group != 0 && state)
        {
            foreach (UIToggle other in list.ToArray())
            {
                if (other != this && other.group == group) other.Set(false);
            }
        }

        mIsActive = state;
        if (activeSprite != null) activeSprite.alpha = state ? 1f : 0f;

        if (current == null)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onChange);
            }
            finally
            {
                current = null;
            }
        }
    }
}
