// Stands in for the Mojing VR SDK's `Mojing` object (the lens/glasses device settings).
using System.Collections.Generic;

/// <summary>
/// The glasses catalogue and the chosen glasses. Names and keys are parallel lists; the game picks
/// entry 0 for the Cardboard camera type and entry 3 for the others.
/// </summary>
public partial class Mojing
{
    public static List<string> glassesNameList = new List<string> { "Cardboard", "Mojing I", "Mojing II", "Mojing III" };
    public static List<string> glassesKeyList = new List<string> { "cardboard", "mojing-1", "mojing-2", "mojing-3" };

    private static Mojing sdk;

    public static Mojing SDK
    {
        get
        {
            if (sdk == null)
            {
                sdk = new Mojing();
            }
            return sdk;
        }
    }

    private string glassesKey = string.Empty;

    /// <summary>
    /// The key of the glasses whose lens settings are in use.
    /// </summary>
    public string GlassesKey
    {
        get { return glassesKey; }
        set { glassesKey = value ?? string.Empty; }
    }
}
