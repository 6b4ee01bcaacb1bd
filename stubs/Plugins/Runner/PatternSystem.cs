// Stands in for the endless-runner kit's `PatternSystem` (builds the track patterns; loadingPercent is its progress).
using UnityEngine;

/// <summary>
/// Builds patternCount track patterns, one per frame, from Start; loadingPercent runs 0 to 100.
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
