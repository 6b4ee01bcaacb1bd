// Stands in for NGUI's UIWidget: colour, alpha, depth and size of a drawn element (nothing is drawn).
using UnityEngine;

public partial class UIWidget : UIRect
{
    [SerializeField] protected Color mColor = Color.white;
    [SerializeField] protected int mWidth = 100;
    [SerializeField] protected int mHeight = 100;
    [SerializeField] protected int mDepth = 0;

    public Color color
    {
        get { return mColor; }
        set { mColor = value; }
    }

    public override float alpha
    {
        get { return mColor.a; }
        set { mColor.a = value; }
    }

    public int depth
    {
        get { return mDepth; }
        set { mDepth = value; }
    }

    public int width
    {
        get { return mWidth; }
        set { mWidth = value < 2 ? 2 : value; }
    }

    public int height
    {
        get { return mHeight; }
        set { mHeight = value < 2 ? 2 : value; }
    }

    /// <summary>
    /// The size in the parent's space: width and height times the local scale, as NGUI gives it.
    /// </summary>
    public Vector2 localSize
    {
        get
        {
            Vector3 scale = transform.localScale;
            return new Vector2(mWidth * scale.x, mHeight * scale.y);
        }
    }

    public void SetDimensions(int w, int h)
    {
        width = w;
        height = h;
    }
}
