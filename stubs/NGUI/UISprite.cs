// Stands in for NGUI's UISprite (with UIBasicSprite's fill amount): sprite name, atlas and fill.
using UnityEngine;

public partial class UISprite : UIWidget
{
    [SerializeField] protected UIAtlas mAtlas;
    [SerializeField] protected string mSpriteName = "";
    [SerializeField] protected float mFillAmount = 1f;

    public UIAtlas atlas
    {
        get { return mAtlas; }
        set { mAtlas = value; }
    }

    public string spriteName
    {
        get { return mSpriteName; }
        set { mSpriteName = value; }
    }

    public float fillAmount
    {
        get { return mFillAmount; }
        set { mFillAmount = Mathf.Clamp01(value); }
    }
}
