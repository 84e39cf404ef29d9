using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Says its lines in order on source, then pauses postDelay; a looping sequence starts again until
/// StopDialogue.
/// </summary>
public class DialogueSequence : MonoBehaviour
{
	public List<Sound> sounds = new List<Sound> ();
	public AudioSource source;
	public bool loop = false;
	public float postDelay = 0;

	/// <summary>
	/// Rounds played to their end, counted before each pause.
	/// </summary>
	public int playCountNoPostDelay = 0;
	public bool isDone = false;

	public void StartDialogue ()
	{
		isDone = false;
		StartCoroutine (PlayDialogue ());
	}

	public void StopDialogue ()
	{
		StopAllCoroutines ();
		source.Stop ();
		isDone = true;
	}

	IEnumerator PlayDialogue ()
	{
		do {
			foreach (Sound s in sounds) {
				s.playOneShot (source, -1);
				yield return new WaitForSeconds (s.audioClip.length);
			}
			playCountNoPostDelay++;
			yield return new WaitForSeconds (postDelay);
		} while (loop);
		isDone = true;
	}
}
