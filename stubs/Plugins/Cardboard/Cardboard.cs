// Stands in for the Google Cardboard SDK for Unity's `Cardboard` (the head tracker behind Cardboard.SDK).
using UnityEngine;

/// <summary>
/// The head tracker. There is no sensor here: the host sets HeadRotation (its input for where the
/// viewer looks) and UpdateState reports that a reading is available.
/// </summary>
public partial class Cardboard
{
    private static Cardboard sdk;

    public static Cardboard SDK
    {
        get
        {
            if (sdk == null)
            {
                sdk = new Cardboard();
            }
            return sdk;
        }
    }

    private Quaternion headRotation = Quaternion.identity;

    /// <summary>
    /// The head's rotation as last set by the host; identity until then.
    /// </summary>
    public Quaternion HeadRotation
    {
        get { return headRotation; }
        set { headRotation = value; }
    }

    /// <summary>
    /// Takes a new tracker reading; the reading is the host's current HeadRotation.
    /// </summary>
    public bool UpdateState()
    {
        return true;
    }
}
