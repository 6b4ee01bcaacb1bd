// Stands in for NGUI's UIProgressBar: a value from 0 to 1 with onChange.
using System.Collections.Generic;
using UnityEngine;

public partial class UIProgressBar : MonoBehaviour
{
    /// <summary>
    /// The bar whose onChange is running.
    /// </summary>
    public static UIProgressBar current;

    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] protected float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float val = Mathf.Clamp01(value);
            if (mValue == val) return;
            mValue = val;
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
