/*
 * Trigger zone that checks the hero's pace while inside. Start builds the accepted paces from the
 * course, marche and pas flags, and each Update calls Stay for every tracked collider. An
 * unaccepted input pace, or standing still while stop is false, starts a coroutine giving
 * timerDuration seconds to correct it; failure completes mauvaiseVitesse. Entering completes
 * startCheckpoint, and leaving stops any timer and re-arms the area.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StealthArea : MonoBehaviour
{
	public enum PalierVitesse
	{
		Palier2,
		Palier1,
		Palier0,
		NULL
	};

	public string areaName;

	public bool stop = true;
	public bool pas = true;
	public bool course;
	public bool marche;

	/// <summary>
	/// Filled once in Start; standing still is governed by stop inside PalierAccepted, not by this
	/// list.
	/// </summary>
	List<PalierVitesse> validPaliers;
	[HideInInspector]
	public PalierVitesse palierMarche = PalierVitesse.Palier1;
	[HideInInspector]
	public PalierVitesse palierCourse;
	[HideInInspector]
	public PalierVitesse palierpas = PalierVitesse.Palier0;

	public float timerDuration;
	public float stopVelocity = 0.1f;
	public CheckPoint startCheckpoint;
	public CheckPoint mauvaiseVitesse;

	List<Collider> touchingColliders = new List<Collider>();
	/// <summary>
	/// canStart and canExit alternate so Enter and Exit act once per visit; canStay stays false
	/// while a timer runs or after a failure, until the hero leaves.
	/// </summary>
	bool canStart = true;
	bool canStay = true;
	bool canExit;

	InputController input;

	float startTime;
	Rigidbody heroBody;

	IEnumerator timer;

	void Start()
	{
		validPaliers = new List<PalierVitesse>();
		heroBody = Hero.current.GetComponent<Rigidbody>();
	
		if (course)
			validPaliers.Add(PalierVitesse.Palier2);
		if (marche)
			validPaliers.Add(PalierVitesse.Palier1);
		if (pas)
			validPaliers.Add(PalierVitesse.Palier0);
	
		input = GameController.current.input;
	}

	IEnumerator TimerStop()
	{
		float startTime = Time.time;
		bool failed = true;
		// Succeeds only if the hero exceeds stopVelocity before time runs out while stop is false.
		while (Time.time - startTime <= timerDuration)
		{
			if (heroBody.velocity.magnitude > stopVelocity && !stop)
			{
				failed = false;
				break;
			}
			yield return null;
		}
		
		if (failed)
		{
			canStay = false;
			if (mauvaiseVitesse != null)
			{
				mauvaiseVitesse.OnCheckPointDone();
			}
		}
		else
		{
			canStay = true;
		}
		timer = null;
	}

	IEnumerator TimerPalier()
	{
		PalierVitesse startPalier = GetPalierFromInput();
		
		bool failed = true;
		
		float startTime = Time.time;
		while (Time.time - startTime <= timerDuration)
		{
			// One frame whose input pace differs from the starting one and is accepted is enough
			// to pass.
			if (startPalier != GetPalierFromInput() && PalierAccepted(GetPalierFromInput()))
			{
				failed = false;
				break;
			}
			yield return null;
		}
		
		if (failed)
		{
			canStay = false;
			if (mauvaiseVitesse != null)
			{
				mauvaiseVitesse.OnCheckPointDone();
			}
		}
		else
		{
			canStay = true;
		}
		timer = null;
	}

	PalierVitesse GetPalierFromInput()
	{
		// Forward with WALK gives Palier0, with RUN Palier2, otherwise Palier1; backward and no
		// movement both give Palier0.
		if (input.isDoing(InputActionName.MOVE_FORWARD) != null)
		{
			if (input.isDoing(InputActionName.WALK) != null )
				return PalierVitesse.Palier0;
			else if (input.isDoing(InputActionName.RUN) != null )
				return PalierVitesse.Palier2;
			else
				return PalierVitesse.Palier1;
		}
		else if (input.isDoing(InputActionName.MOVE_BACKWARD) != null)
		{
			return PalierVitesse.Palier0;
		}
		return PalierVitesse.Palier0;
	}

	bool PalierAccepted(PalierVitesse palier)
	{
		// Palier0 at or below stopVelocity counts as standing, accepted only when stop is true;
		// above it, Palier0 must be in validPaliers like any other pace.
		if (palier == PalierVitesse.Palier0)
		{
			if (heroBody.velocity.magnitude <= stopVelocity)
			{
				if (stop)
				{
					return true;
				}
				return false;
			}
			else if (heroBody.velocity.magnitude > stopVelocity)
			{
				if (validPaliers.Contains(palier))
				{
					return true;
				}
				return false;
			}
		}
		if (validPaliers.Contains(palier))
		{
			return true;
		}
		return false;
	}
		
	void Enter(Collider other)
	{
		if (other.gameObject == Hero.current.gameObject && canStart)
		{
			canExit = true;
			canStart = false;

			if (startCheckpoint != null)
				startCheckpoint.OnCheckPointDone();
			startTime = Time.time;
		}
	}

	void Exit(Collider other)
	{
		if (other.gameObject == Hero.current.gameObject && canExit)
		{
			canStay = true;
			canExit = false;
			canStart = true;
			
			if (timer != null)
				StopCoroutine(timer);
		}
	}

	void Stay(Collider other)
	{
		if (other.gameObject == Hero.current.gameObject && canStay)
		{
			if (!PalierAccepted(GetPalierFromInput()))
			{
				StartCoroutine(timer = TimerPalier());
				canStay = false;
			}
		
			if (heroBody.velocity.magnitude <= stopVelocity && !stop)
			{
				// Standing still replaces a pace timer started above, so only one timer runs.
				if (timer != null)
					StopCoroutine(timer);
				StartCoroutine(timer = TimerStop());
				canStay = false;
			}
		}
	}

	void Update()
	{
		// Pace checks run every frame from here, over the colliders kept in touchingColliders.
		foreach(Collider c in touchingColliders) {
			Stay (c);
		}
	}

	void OnTriggerEnter(Collider other) {
		// A collider already tracked, possibly added by OnTriggerStay, does not go through Enter.
		if (touchingColliders.Contains (other)) {
			return;
		}
		touchingColliders.Add (other);
		Enter(other);
	}

	void OnTriggerStay(Collider other) {
		if (!touchingColliders.Contains (other)) {
			touchingColliders.Add (other);
		}
	}

	void OnTriggerExit(Collider other) {
		if (touchingColliders.Contains (other)) {
			touchingColliders.Remove (other);
			Exit (other);
		}
	}
}
