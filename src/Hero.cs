using UnityEngine;
using UnityEngine.Audio;
using System;
using System.Collections;

/// <summary>
/// Moves from input each frame, only as the GameController allows.
/// </summary>
[RequireComponent (typeof(Rigidbody))]
public class Hero : MonoBehaviour
{
	public static Hero current;

	public bool hasSword;
	public AudioMixer masterMix;
	public float fadeDuration = 1f;
	public float walkSpeed = 2f;
	public float slowSpeed = 1f;
	public float runSpeed = 4f;
	public float turnSpeed = 90f;

	private Rigidbody body;

	void Awake ()
	{
		current = this;
		body = GetComponent<Rigidbody> ();
	}

	void Update ()
	{
		GameController game = GameController.current;
		InputController input = game.input;
		Vector3 velocity = Vector3.zero;
		if (game.allowMoveStraight) {
			float speed = input.isDoing (InputActionName.WALK) != null ? slowSpeed : input.isDoing (InputActionName.RUN) != null ? runSpeed : walkSpeed;
			if (input.isDoing (InputActionName.MOVE_FORWARD) != null) {
				velocity = transform.forward * speed;
			} else if (input.isDoing (InputActionName.MOVE_BACKWARD) != null) {
				velocity = transform.forward * -speed;
			}
		}
		body.velocity = velocity;
		if (game.allowMoveTurn) {
			float turn = (input.isDoing (InputActionName.TURN_RIGHT) != null ? 1 : 0) - (input.isDoing (InputActionName.TURN_LEFT) != null ? 1 : 0);
			transform.rotation = Quaternion.AngleAxis (turn * turnSpeed * Time.deltaTime, Vector3.up) * transform.rotation;
		}
	}

	public void ClearMixerValues ()
	{
		masterMix.ClearFloat ("masterVolume");
	}

	public void SetupDefaultMixValues ()
	{
		masterMix.SetFloat ("masterVolume", 0);
	}

	/// <summary>
	/// Moves the master volume between -80 dB and 0 dB over fadeDuration, then calls onDone.
	/// </summary>
	public void MasterFade (bool fadeIn, Action onDone)
	{
		StartCoroutine (Fade (fadeIn ? -80 : 0, fadeIn ? 0 : -80, onDone));
	}

	IEnumerator Fade (float from, float to, Action onDone)
	{
		float startTime = Time.time;
		while (Time.time - startTime < fadeDuration) {
			masterMix.SetFloat ("masterVolume", Mathf.Lerp (from, to, (Time.time - startTime) / fadeDuration));
			yield return null;
		}
		masterMix.SetFloat ("masterVolume", to);
		if (onDone != null) {
			onDone ();
		}
	}
}
