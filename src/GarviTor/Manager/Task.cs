/*
 * Wraps a coroutine in a TaskManager.TaskState created at construction, forwards start, stop,
 * pause and state queries to it, and re-raises its Finished event with the same manual flag.
 */
using UnityEngine;
using System.Collections;

namespace GarviTor.Manager {
public class Task
{
	public delegate void FinishedHandler(bool manual);
 
	public Task(IEnumerator c, bool autoStart = true)
	{
		task = TaskManager.CreateTask(c);
		task.Finished += TaskFinished;
		// With autoStart false, nothing runs until Start is called.
		if (autoStart) Start();
	}
 
	public string name { get; set; }
	
	public event FinishedHandler Finished;
 
	public bool Running
	{
		get { return task.Running;	}
	}
 
	public bool Paused
	{
		get { return task.Paused; }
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
 
	private void TaskFinished(bool manual)
	{
		if (Finished != null) Finished(manual);
	}
 
	private TaskManager.TaskState task;
}
}
