// Stands in for the Zeemote JS1 Bluetooth game-pad bridge's `ZeemoteManager`.
using UnityEngine;

/// <summary>
/// The pad bridge. z is the live bridge (set while one is in the scene); it listens for a pad
/// only when the host says one is there (listening), as no Bluetooth exists here.
/// </summary>
public partial class ZeemoteManager : MonoBehaviour
{
    public static ZeemoteManager z;

    public bool listening;

    void Awake()
    {
        z = this;
    }

    void OnDestroy()
    {
        if (z == this)
        {
            z = null;
        }
    }

    public bool IsListening()
    {
        return listening;
    }
}
