// Stands in for the endless-runner kit's player `Controller` (power-up timers read by the runner status screen).
using UnityEngine;

/// <summary>
/// The runner's power-ups. Each has the seconds left (time*), its full length (*LimitTime) and a
/// flag raised when it is picked up (get*), which the status screen clears once it has shown it.
/// The seconds left run down with game time.
/// </summary>
public partial class Controller : MonoBehaviour
{
    public static Controller instace;

    public float timeJump;
    public float doubleJumpLimitTime = 10f;
    public bool getJump;

    public float timeMagnet;
    public float magnetLimitTime = 10f;
    public bool getMagnet;

    public float timeMultiply;
    public float multiplyLimitTime = 10f;
    public bool getMultiply;

    public float timeSprint;
    public float sprintLimitTime = 10f;
    public bool getSprint;

    void Awake()
    {
        instace = this;
    }

    void OnDestroy()
    {
        if (instace == this)
        {
            instace = null;
        }
    }

    void Update()
    {
        float dt = Time.deltaTime;
        timeJump = Mathf.Max(0f, timeJump - dt);
        timeMagnet = Mathf.Max(0f, timeMagnet - dt);
        timeMultiply = Mathf.Max(0f, timeMultiply - dt);
        timeSprint = Mathf.Max(0f, timeSprint - dt);
    }
}
