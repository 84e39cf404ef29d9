/*
 * Counts duration seconds in a coroutine, then completes timerEndCheckpoint. Without a start
 * checkpoint it starts in Start; otherwise that checkpoint's validation restarts it and the stop
 * checkpoint's validation cancels it.
 */
using UnityEngine;
using System.Collections;

public class Timer : MonoBehaviour {

	public CheckPoint timerStartCheckpoint;
	public CheckPoint timerStopCheckpoint;
	public CheckPoint timerEndCheckpoint;

	IEnumerator timer;

	public float duration = 5;

	void Start()
	{
		if (timerStartCheckpoint == null)
		{
			startTimer();
		}
		else
		{
			timerStartCheckpoint.RegisterGameObject(this.gameObject);
		}
		
		if (timerStopCheckpoint != null)
		{
			timerStopCheckpoint.RegisterGameObject(this.gameObject);
		}
		
		if (timerEndCheckpoint != null)
		{
			timerEndCheckpoint.checkForComponentValue = false;
		}
	}

	void startTimer()
	{
		// Stopping first makes a repeated start reset the countdown instead of running two.
		stopTimer ();
		StartCoroutine(timer = timerCoroutine());
	}

	void stopTimer()
	{
		if (timer != null)
		{
			StopCoroutine(timer);
		}
	}

	void OnCheckPointValidation(CheckPoint c)
	{
		if (c == timerStartCheckpoint)
		{
			startTimer();
		}
		if (c == timerStopCheckpoint)
		{
			stopTimer();
		}
	}

	IEnumerator timerCoroutine()
	{
		float startTime = Time.time;
		while (Time.time - startTime < duration)
		{
			yield return null;
		}
		
		if (timerEndCheckpoint != null)
			timerEndCheckpoint.OnCheckPointDone();
	}

	void OnDestroy()
	{
		stopTimer();
	}
}
