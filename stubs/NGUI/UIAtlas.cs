// Stands in for NGUI's UIAtlas: the sprite sheet a UISprite refers to (no images are held).
using UnityEngine;

public partial class UIAtlas : MonoBehaviour
{
}
