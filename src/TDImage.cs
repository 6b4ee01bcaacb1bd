/*
 * Puts one texture, Image, on the materials of two quads, LeftQuad and RightQuad, once in Awake.
 * Nothing is assigned unless all three are set, and a quad without a MeshRenderer is skipped.
 */
using UnityEngine;

public class TDImage : MonoBehaviour
{
    // public
    public Texture2D Image;
    public GameObject LeftQuad;
    public GameObject RightQuad;


    void Awake()
    {
        if (Image != null && LeftQuad != null && RightQuad != null)
        {
            MeshRenderer leftRenderer = LeftQuad.GetComponent<MeshRenderer>();
          
            if (leftRenderer != null)
            {
                leftRenderer.material.mainTexture = Image;
            }

            MeshRenderer rightRenderer = RightQuad.GetComponent<MeshRenderer>();
            if (rightRenderer != null)
            {
                rightRenderer.material.mainTexture = Image;
            }
        }
    }
}
