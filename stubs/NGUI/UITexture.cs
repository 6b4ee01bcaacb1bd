// Stands in for NGUI's UITexture: a widget showing one texture.
using UnityEngine;

public partial class UITexture : UIWidget
{
    [SerializeField] protected Texture mTexture;

    public Texture mainTexture
    {
        get { return mTexture; }
        set { mTexture = value; }
    }
}
