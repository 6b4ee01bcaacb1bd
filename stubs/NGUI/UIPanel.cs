// Stands in for NGUI's UIPanel: the draw order (depth) and alpha of a group of widgets.
using UnityEngine;

public partial class UIPanel : UIRect
{
    [SerializeField] protected float mAlpha = 1f;
    [SerializeField] protected int mDepth = 0;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }
}
