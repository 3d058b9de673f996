/*
 * Runs delegates queued from any thread on Unity's main thread, dequeuing one per Update call
 * under a shared lock. The static queue holds up to 100 tasks and drops any beyond that, and
 * exceptions thrown by a task are swallowed.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void Task();

public class Perform : MonoBehaviour {

    private static Queue<Task> TaskQueue = new Queue<Task>();
    private static object _queueLock = new object();

    void Update()
	{
        // This is the method that will be invoked by Unity's message pump
        lock (_queueLock)
        {
            if (TaskQueue.Count > 0) {
                try {
                    Task task = TaskQueue.Dequeue();
                    task();
                }
                catch (System.Exception) { }
            }
        }
    }
	
	public static void OnMainThread (Task newTask)
	{
		lock (_queueLock) 
        {
			if(TaskQueue.Count < 100)
				TaskQueue.Enqueue (newTask);
		}
    }
}
