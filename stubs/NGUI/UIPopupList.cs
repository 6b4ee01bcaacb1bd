// Stands in for NGUI's UIPopupList: a list of item strings and the chosen value, with onChange.
using System.Collections.Generic;
using UnityEngine;

public partial class UIPopupList : MonoBehaviour
{
    /// <summary>
    /// The list whose onChange is running.
    /// </summary>
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected string mSelectedItem;

    public string value
    {
        get { return mSelectedItem; }
        set
        {
            if (mSelectedItem == value) return;
            mSelectedItem = value;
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

    public void AddItem(string text)
    {
        items.Add(text);
    }

    public void Clear()
    {
        items.Clear();
    }
}
