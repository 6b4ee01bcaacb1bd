// Stands in for NGUI's UIButton: runs its onClick delegates when clicked while enabled.
using System.Collections.Generic;
using UnityEngine;

public partial class UIButton : UIButtonColor
{
    /// <summary>
    /// The button whose onClick is running, as NGUI exposes it.
    /// </summary>
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    /// <summary>
    /// Enabled while the component is enabled and its collider, if it has one, is enabled.
    /// </summary>
    public override bool isEnabled
    {
        get
        {
            if (!enabled) return false;
            Collider col = GetComponent<Collider>();
            return col == null || col.enabled;
        }
        set
        {
            if (isEnabled == value) return;
            Collider col = GetComponent<Collider>();
            if (col != null)
            {
                col.enabled = value;
                SetState(value ? State.Normal : State.Disabled, false);
            }
            else
            {
                enabled = value;
            }
        }
    }

    protected virtual void OnClick()
    {
        if (current == null && isEnabled)
        {
            current = this;
            try
            {
                EventDelegate.Execute(onClick);
            }
            finally
            {
                current = null;
            }
        }
    }
}
