// Stands in for the endless-runner kit's player `Controller` (power-up timers read by the runner status screen),
// as the game modified it: the run opens the game's runner status screen; its end goes back to the carnival hall.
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

    /// <summary>
    /// Units a second the runner goes along its facing; the way gone is GameAttribute.distance.
    /// </summary>
    public float speed = 10f;

    /// <summary>
    /// True from the end of loading (PatternSystem at 100) until the last life is lost.
    /// </summary>
    public bool running;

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

        GameAttribute attribute = GameAttribute.gameAttribute;
        if (attribute == null)
        {
            return;
        }
        if (!running && attribute.life > 0 && PatternSystem.loadingPercent >= 100f)
        {
            running = true;
            GarviTor.Game.Instance().UIManager.Controller.OpenUI(GarviTor.UI.UIType.UIT_RunnerStatus);
        }
        if (running && attribute.life <= 0)
        {
            // Game over: the run stops where the last life was lost, and the kit's end of a run
            // goes back to the carnival hall, as the pause screen's Leave does.
            running = false;
            GarviTor.Game.Instance().GameSceneManager.EnterScene(GarviTor.Manager.GameSceneType.SquareCarnivalHall, false);
        }
        if (running)
        {
            float step = speed * dt;
            transform.position += transform.forward * step;
            attribute.distance += step;
        }
    }
}
