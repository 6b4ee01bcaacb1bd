/*
 * Runs coroutines on one hidden host component. The host is created on the first CreateTask call
 * as a child of ToolsLogic.sToolsLogic, which must already exist by then. Each EditorTaskState
 * steps its own enumerator so that it can be paused, stopped between steps, and report how it
 * ended.
 */
using UnityEngine;
using System.Collections;


class EditorTaskManager : MonoBehaviour
{
    public static float fLoadModelInterval = 0;
    public static float fLoadNpcInterval;

    public static EditorTaskState CreateTask(IEnumerator coroutine)
    {
        if (singleton == null)
        {
            singleton = new GameObject("TaskManager")
            {
                transform = { parent = ToolsLogic.sToolsLogic.transform }
            }.AddComponent<EditorTaskManager>();
        }
        return new EditorTaskState(coroutine);
    }

    private static EditorTaskManager singleton;

    public class EditorTaskState
    {
        public delegate void FinishedHandler(bool manual);

        private IEnumerator coroutine;

        public EditorTaskState(IEnumerator c)
        {
            this.coroutine = c;
        }

        public bool Running { get; set; }

        public bool Paused { get; set; }

        public bool Stoped { get; set; }

        public event FinishedHandler Finished;

        public void Start()
        {
            Running = true;
            singleton.StartCoroutine(CallWrapper());
        }

        public void Stop()
        {
            Stoped = true;
            Running = false;
        }

        /// <summary>
        /// Waits one frame first. After that, each frame it either yields null while paused or
        /// advances the coroutine and passes the yielded value on to Unity, so nested yield
        /// instructions still work. It ends when the coroutine finishes or when Stop clears
        /// Running, and Finished then receives Stoped.
        /// </summary>
        IEnumerator CallWrapper()
        {
            yield return null;
            IEnumerator e = coroutine;
            while (Running)
            {
                if (Paused)
                    yield return null;
                else
                {
                    if (e != null && e.MoveNext())
                        yield return e.Current;
                    else
                        Running = false;
                }
            }
            FinishedHandler handler = Finished;
            if (handler != null)
                handler(Stoped);
        }
    }
}
