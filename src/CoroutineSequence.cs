using UnityEngine;
using System.Collections;
using System.Collections.Generic;


/// <summary>
/// Coroutines queued for a CoroutineSequencer. It is internal, so only this assembly changes the
/// list.
/// </summary>
public class CoroutineSequence {
	internal List<IEnumerator> ienumerators = new List<IEnumerator>();
	public CoroutineSequence() {
	}
};

/// <summary>
/// Runs the queued coroutines one after another. Each frame it steps only the first one that is not
/// finished.
/// </summary>
public class CoroutineSequencer : MonoBehaviour {
	public CoroutineSequence sequence = new CoroutineSequence();

	private IEnumerator 		sequencePlayer;
	public bool					autoDestroy;

	private List<IEnumerator> 	garbage = new List<IEnumerator>();
	protected bool 				_isPlaying;

	public bool isPlaying { get { return _isPlaying; } }

    /// <summary>
    /// Creates a new Sequence on the passed gameobject.
    /// </summary>
    /// <returns>The sequencer.</returns>
    /// <param name="go">The GameObject to start the sequence on.</param>
    /// <param name="autoDestroy">If set to <c>true</c> auto destroy upon completion.</param>
	public static CoroutineSequencer CreateSequencer(GameObject go, bool autoDestroy = false) {
		// Each call adds a new component, so one GameObject can hold several sequencers.
		var tseq = go.AddComponent<CoroutineSequencer>();
		tseq.autoDestroy = autoDestroy;

		return tseq;
	}

    /// <summary>
    /// Start a sequence.
    /// </summary>
	public void StartSequence() {
		_isPlaying = true;
		StartCoroutine(this.sequencePlayer = SequencePlayer());
	}

    /// <summary>
    /// Add the specified coroutine to the current sequence. Does not start it.
    /// </summary>
    /// <param name="coroutine">The coroutine.</param>
	public void Add(IEnumerator coroutine) {
		// AddPlay has no such guard and appends while playing.
		if(_isPlaying) {
			Debug.Log("Warning, can't add coroutine to sequence when its playing.");

			return;
		}

		sequence.ienumerators.Add(coroutine);
	}

    /// <summary>
    /// Add the specified coroutine to the current sequence. If nothing is playing, it will start playing.
    /// </summary>
    /// <param name="coroutine">The coroutine.</param>
	public void AddPlay(IEnumerator coroutine) {
		sequence.ienumerators.Add(coroutine);

		if(!_isPlaying)
			StartSequence();
	}

	private IEnumerator SequencePlayer() {
		var somethingPlayed = true;

		while(somethingPlayed) {
			somethingPlayed = false;

			// Finished enumerators are gathered and removed after the pass. The list is changed
			// only while the player waits at the yield, and the loop breaks right after it, so no
			// foreach ever resumes over a changed list.
			foreach(var e in sequence.ienumerators) {
				if(e.MoveNext()) {
					_isPlaying = true;
					somethingPlayed = true;
					// Values yielded by the inner coroutine are not passed on, so every step takes
					// exactly one frame.
					yield return null;

					break;
				}
				garbage.Add(e);
			}

			if(garbage.Count > 0) {
				foreach(var ge in garbage) sequence.ienumerators.Remove(ge);
				garbage.Clear();
			}
		}

		if(!somethingPlayed)
			_isPlaying = false;

		if(!somethingPlayed && autoDestroy)
			Destroy(this);
	}

    /// <summary>
    /// Stops the sequence.
    /// </summary>
	public void StopSequence() {
		// This also drops every queued coroutine that has not run.
		_isPlaying = false;
		StopAllCoroutines();
		sequence.ienumerators.Clear();

		if(autoDestroy)
			Destroy(this);
	}

	void OnDestroy() {
	}
}
