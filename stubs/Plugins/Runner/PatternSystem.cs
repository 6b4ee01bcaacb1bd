// Stands in for the endless-runner kit's `PatternSystem` (builds the track patterns; loadingPercent is its progress),
// as the game modified it: building opens the game's runner loading screen.
using UnityEngine;

/// <summary>
/// Builds patternCount track patterns, one per frame, from Start; loadingPercent runs 0 to 100.
/// Start opens the runner loading screen, which closes itself at 100.
/// </summary>
public partial class PatternSystem : MonoBehaviour
{
    public static float loadingPercent;

    public int patternCount = 10;

    private int built;

    void Start()
    {
        built = 0;
        loadingPercent = patternCount > 0 ? 0f : 100f;
        GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_RunnerLoading);
    }

    void Update()
    {
        if (built >= patternCount)
        {
            return;
        }
        built++;
        loadingPercent = 100f * built / patternCount;
    }
}
