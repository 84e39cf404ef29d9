/*
 * Per-scene setup that registers itself as current, removes any leftover loader object, picks the
 * game-over handler, starts or re-attaches the game controller, places the hero and resets input,
 * then picks a mixer snapshot by language and fades the master mix in. A coroutine on the
 * controller sets the starting state a frame later and raises the scene-started callback a frame
 * after that. When the fade-in ends, the listed checkpoints are completed and the game-started
 * event fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.Audio;

[Serializable]
public class SceneConfig : MonoBehaviour
{
	private GameController game;

	public static string currentSceneName;
	/// <summary>
	/// Assigned in Start, so it stays null until this scene's Start has run; Transport reads it to
	/// change scene.
	/// </summary>
	public static SceneConfig current;
	private AudioMixerSnapshot activeMixerSnapshot;
	public AudioMixerSnapshot mixerSnapshot;
	public AudioMixerSnapshot mixerSnapshotEN;
	[HideInInspector]
	public string[] scenes;
	[SerializeField]
	public int currentSceneIndex;
	[SerializeField]
	public int nextSceneIndex;
	[SerializeField]
	public bool nextIsTheEnd = false;
	[SerializeField]
	public bool sayLoading = true;
	[HideInInspector]
	public CinematicTrigger cinematicTrigger;
	[HideInInspector]
	public EnemyCombatQueue combatQueue;
	public GameStates startingGameState = GameStates.Explore;
	public bool blakeStartsWithSword = true;
	public FloorTypes defaultFloorType;
	public List<CheckPoint> checkpointsToActivate;

	/// <summary>
	/// Keeps its previous value when no descriptor is found for currentSceneIndex.
	/// </summary>
	public static string currentFullSceneName = null;

	void Awake ()
	{
	}

	void Start ()
	{
		current = this;
		if (SceneLoaderAsync.current != null) {
			Destroy (SceneLoaderAsync.current.gameObject);
		}

		game = GameController.current;
		{
			// override default game over?
			GameOver currentSceneGameOver = GetComponent<GameOver>();
			if (currentSceneGameOver != null) {
				game.defaultGameOver = currentSceneGameOver;
			} else {
				// back to global default
				game.defaultGameOver = game.GetComponent<GameOver>();
			}
		}
		// Only the first scene runs the controller's full DoStart; later scenes only redo Blake's
		// audio setup.
		if (!game.hasStarted) {
			game.DoStart();
			game.hasStarted = true;
		} else { 
			game.setupBlakeAudio ();
		}
		Hero.current.hasSword = this.blakeStartsWithSword;
		game.setupHeroAtSpawn ();
		game.input.SetupBlakeControls ();
		game.input.attackMode = false;
		game.input.enabled = true;
		game.ResetControls ();

		GameOver.gameOverCause = null;
		switch (game.lang) {
		case Lang.FR:
			activeMixerSnapshot = mixerSnapshot;
			break;
		case Lang.EN:
			activeMixerSnapshot = mixerSnapshotEN;
			break;
		}
		// Reached when the language is neither FR nor EN or the matching field is unassigned;
		// falls back to a snapshot found by name on the hero's master mixer.
		if (activeMixerSnapshot == null) {
			activeMixerSnapshot = Hero.current.masterMix.FindSnapshot ("mix-par-defaut");
		}
	
		// Mixer values are cleared before the instant (time 0) transition and defaults reapplied
		// after it; the fade-in then calls OnEndFadeIn when done.
		Hero.current.ClearMixerValues ();
		activeMixerSnapshot.TransitionTo (0);
		Hero.current.SetupDefaultMixValues ();
		Hero.current.MasterFade (true, OnEndFadeIn);

		var sceneDesc = game.gameData.buildConfig.getSceneDescriptor(currentSceneIndex);
		if( sceneDesc != null ) {
			GameController.current.analytics.SendEvent("scene.start", "name", sceneDesc.fullName);
			currentFullSceneName = sceneDesc.fullName;
		}

		if (SceneLoaderAsync.current != null) {
			Destroy (SceneLoaderAsync.current.gameObject);
		}
		game.StartCoroutine (DelayStart ());
    }

	public void TransportToNextScene() {
		game.LoadScene (nextSceneIndex);
	}

	IEnumerator DelayStart() {
		yield return new WaitForEndOfFrame ();
		game.UpdateLifeCounter (false);
		if (startingGameState == GameStates.Cinematic) {
			// In Cinematic mode no state is set here; the messages go to this object's components
			// and need no receiver.
			gameObject.SendMessage ("OnCheckpointEnd", SendMessageOptions.DontRequireReceiver);
			gameObject.SendMessage ("StartCinematic", SendMessageOptions.DontRequireReceiver);
		} else if( startingGameState == GameStates.Combat ) {
            Combat.combatQueue = combatQueue;
            game.state = startingGameState;
        } else {
            game.state = startingGameState;
		}
        game.canLoadNewScene = true;

        yield return new WaitForEndOfFrame();
        {
			var sceneDesc = game.gameData.buildConfig.getSceneDescriptor(currentSceneIndex);
			if (sceneDesc != null) {
                game.gameData.currentScene = sceneDesc.fullName;
                if (GameController.onSceneStarted != null)
                {
                    GameController.onSceneStarted(sceneDesc);
                }
			}
        }

	}

	void OnEndFadeIn() {
		if (checkpointsToActivate != null) {
			foreach (CheckPoint c in checkpointsToActivate) {
				if (c != null) {
					c.OnCheckPointDone ();
				}
			}
		}
        if (game.onGameStarted != null)
        {
            game.onGameStarted.Invoke();
        }
    }
}
