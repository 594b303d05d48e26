/*
 * Runs a background thread that starts in Start and is aborted on quit or destroy. One mutex keeps
 * the thread in step with the frame loop: each Update releases it so the worker can take and
 * return it once per frame.
 */
using UnityEngine;
using System.Threading;

public class ThreadedComponent : MonoBehaviour
{
	Thread thread;
	Mutex mainLoop;

	void Awake()
	{
		// Created already owned by the main thread, so the worker blocks until the first Update
		// releases the mutex.
		mainLoop = new Mutex(true);
		thread = new Thread(new ThreadStart(ThreadWorker));
	}

	void Start()
	{
		thread.Start();
	}

	void OnApplicationQuit()
	{
		thread.Abort();
	}

	void OnDestroy()
	{
		thread.Abort();
	}

	void ThreadWorker()
	{
		try
		{
			_ThreadWorker();
		}
		catch(System.Exception e)
		{
			// Ignore expected exception due to abort
			if(!(e is ThreadAbortException))
			{
				Debug.LogError("Unexpected Death: " + e.ToString());
			}
		}
	}

	void Update()
	{
		mainLoop.ReleaseMutex();
		// The main thread waits here until the worker hands the mutex back.
		mainLoop.WaitOne();
	}

	void _ThreadWorker()
	{
		while(true)
		{
			// Allow code to exit the thread quickly
			Thread.Sleep(0);

			mainLoop.WaitOne();

			mainLoop.ReleaseMutex();
		}
	}
}
