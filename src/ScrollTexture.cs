/*
 * Scrolls the main texture of this object's renderer at textureAnimateSpeed UV units per second,
 * so (0.5, 0) moves it half a texture width each second. Renderer.material gives this renderer its
 * own material instance.
 */
using UnityEngine;

public class ScrollTexture : MonoBehaviour
{
    public Vector2 textureAnimateSpeed;

    Vector2 textureOffset = Vector2.zero;
    Material material;

    void Start()
    {

        if (this.GetComponent<Renderer>() != null && this.GetComponent<Renderer>().material != null)
        {
            material = this.GetComponent<Renderer>().material;
            textureOffset = this.GetComponent<Renderer>().material.mainTextureOffset;
        }
    }

    void Update()
    {
        if (material != null)
        {
            textureOffset += new Vector2(Time.deltaTime * textureAnimateSpeed.x, Time.deltaTime * textureAnimateSpeed.y);
            this.material.mainTextureOffset = textureOffset;
        }
    }
}
