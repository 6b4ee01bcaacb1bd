// Stands in for NGUI's UILabel: a widget holding its text.
using UnityEngine;

public partial class UILabel : UIWidget
{
    [SerializeField] protected string mText = "";

    public string text
    {
        get { return mText; }
        set { mText = value ?? ""; }
    }
}
