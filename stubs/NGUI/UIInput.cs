// Stands in for NGUI's UIInput: a text field holding its value (shown on its label) with onChange.
using System.Collections.Generic;
using UnityEngine;

public partial class UIInput : MonoBehaviour
{
    /// <summary>
    /// The input whose onChange is running.
    /// </summary>
    public static UIInput current;

    public UILabel label;
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mValue = "";

    public string value
    {
        get { return mValue; }
        set
        {
            if (value == null) value = "";
            if (mValue == value) return;
            mValue = value;
            if (label != null) label.text = value;
            if (current == null && EventDelegate.IsValid(onChange))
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
}
