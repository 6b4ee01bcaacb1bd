// Stands in for the coroutine helper `TaskManager` (with TaskState) that GarviTor.Manager.Task wraps, plus the game's load-pacing timestamps.
using System.Collections;
using UnityEngine;

/// <summary>
/// Runs coroutines as tasks that can be paused, stopped and told apart when they end. The runner
/// is a hidden object kept across levels, made on first use.
/// </summary>
public partial class TaskManager : MonoBehaviour
{
    /// <summary>
    /// Time (realtimeSinceStartup) of the last model and NPC loads, shared by all scenes.
    /// </summary>
    public static float fLoadModelInterval = 0;
    public static float fLoadNpcInterval = 0;

    private static TaskManager singleton;

    /// <summary>
    /// Creates the task without starting it.
    /// </summary>
    public static TaskState CreateTask(IEnumerator coroutine)
    {
        if (singleton == null)
        {
            GameObject go = new GameObject("TaskManager");
            DontDestroyOnLoad(go);
            singleton = go.AddComponent<TaskManager>();
        }
        return new TaskState(coroutine);
    }

    public partial class TaskState
    {
        public delegate void FinishedHandler(bool manual);

        /// <summary>
        /// Raised once when the task ends: manual is true when Stop ended it.
        /// </summary>
        public event FinishedHandler Finished;

        private IEnumerator coroutine;
        private bool stopped;

        public TaskState(IEnumerator c)
        {
            coroutine = c;
        }

        public bool Running { get; private set; }

        public bool Paused { get; set; }

        public void Start()
        {
            if (Running)
            {
                return;
            }
            Running = true;
            singleton.StartCoroutine(CallWrapper());
        }

        /// <summary>
        /// The task ends at its next resume point.
        /// </summary>
        public void Stop()
        {
            stopped = true;
            Running = false;
        }

        private IEnumerator CallWrapper()
        {
            IEnumerator e = coroutine;
            while (Running)
            {
                if (Paused)
                {
                    yield return null;
                }
                else if (e != null && e.MoveNext())
                {
                    yield return e.Current;
                }
                else
                {
                    Running = false;
                }
            }
            FinishedHandler handler = Finished;
            if (handler != null)
            {
                handler(stopped);
            }
        }
    }
}
