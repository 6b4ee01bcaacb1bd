/*
 * Wraps a coroutine in an EditorTaskManager task so callers can start, stop, pause and resume it,
 * and passes on the task's finish event. With autoStart left true, the task starts during
 * construction.
 */
using System.Collections;
using UnityEngine;

public class EditorTask
{
    public delegate void FinishedHandler(bool manual);
		
    EditorTaskManager.EditorTaskState task;

    /// <summary>
    /// The task waits a frame before running, so handlers attached to Finished right after
    /// construction still receive the finish.
    /// </summary>
    public EditorTask(IEnumerator c, bool autoStart = true)
    {
        task = EditorTaskManager.CreateTask(c);
        task.Finished += TaskFinished;
        if (autoStart)
            Start();
    }
		
    public event FinishedHandler Finished;

    public string name { get; set; }

    public bool Running
    {
        get
        {
            return task.Running;
        }
    }
		
    public bool Paused
    {
        get
        {
            return task.Paused;
        }
    }

    public void Start()
    {
        task.Start();
    }

    public void Stop()
    {
        task.Stop();
    }

    public void Pause()
    {
        task.Paused = true;
    }

    public void Unpause()
    {
        task.Paused = false;
    }

    /// <summary>
    /// manual is true when Stop ended the task and false when the coroutine ran to its end.
    /// </summary>
    void TaskFinished(bool manual)
    {
        FinishedHandler handler = Finished;
        if (handler != null)
        {
            handler(manual);
        }
    }
}
