// Stands in for the Google Cardboard SDK's `CardboardHead` component, with the game's `lockCamera` addition.
using UnityEngine;

/// <summary>
/// Turns its object with the tracked head each frame, unless lockCamera is set (the game locks it
/// while a scene drives the camera itself). Nothing is drawn.
/// </summary>
public partial class CardboardHead : MonoBehaviour
{
    public bool lockCamera;

    void LateUpdate()
    {
        if (lockCamera)
        {
            return;
        }
        if (Cardboard.SDK.UpdateState())
        {
            transform.localRotation = Cardboard.SDK.HeadRotation;
        }
    }
}
