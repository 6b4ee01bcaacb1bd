// Stands in for the endless-runner kit's `GameAttribute` (the run's distance, coins, lives and pause).
using UnityEngine;

public partial class GameAttribute : MonoBehaviour
{
    public static GameAttribute gameAttribute;

    public float distance;
    public int coin;
    public int life = 1;

    /// <summary>
    /// True while the run is paused; game time stands still then.
    /// </summary>
    public bool pause;

    void Awake()
    {
        gameAttribute = this;
    }

    void OnDestroy()
    {
        if (gameAttribute == this)
        {
            gameAttribute = null;
        }
    }

    public void Pause(bool isPause)
    {
        pause = isPause;
        Time.timeScale = isPause ? 0f : 1f;
    }
}
