/*
 * Loading-screen component: Start resolves the descriptor for the static nextSceneIndex, cleans
 * the game for loading, plays a sound and optionally a spoken loading clip, starts a looping
 * heartbeat and requests the next scene's asset bundles. When DoneLoadingNextSceneBundles fires,
 * GoToNextScene unloads the scene data, stops the heartbeat, unsubscribes and loads the scene by
 * name. OnDestroy unsubscribes and restores the static defaults.
 */
using UnityEngine;

public class SceneLoaderAsync : MonoBehaviour
{
	/// <summary>
	/// Must be set before this component's Start, which reads it to pick the scene.
	/// </summary>
	public static int nextSceneIndex;

	public AudioClip clip;
	public AudioClip clipLoadingVoiceFr;
	public AudioClip clipLoadingVoiceEn;
	public AudioClip clipLoop;

	public static SceneLoaderAsync current;
	private GameController game;
	private SceneDescriptor scene;
	private SceneData nextSceneData;
	public static float duration = 0.5f;
	public static bool sayLoading = true;
	private AudioSource heartBeatLoopSource;

	void Start()
	{
		current = this;
		
		game = GameController.current;
		scene = game.gameData.buildConfig.getSceneDescriptor(SceneLoaderAsync.nextSceneIndex);
		game.CleanForLoading();

		Debug.Log ("[SceneLoaderAsync] Start()");

		if (GameController.current != null && GameController.current.audioSFX != null) {
			GameController.current.audioSFX.PlayOneShot (clip);
		}

		if (sayLoading) {
			AudioClip clipLoadingVoice = clipLoadingVoiceFr;
			if (game.gameData.lang == Lang.EN) {
				clipLoadingVoice = clipLoadingVoiceEn;
			}
			// Clip length plus one second, e.g. a 2.5 s clip gives 3.5; OnDestroy resets it to
			// 0.5.
			duration = clipLoadingVoice.length + 1;
			GameController.current.audioSFX.PlayOneShot (clipLoadingVoice);
		}
	
		Debug.Log ("[SceneLoaderAsync] Beating heart and start loading.");
		this.StartLoading();
	}

	private void StartLoading() {
		this.StartHeart ();
		// With no path set, the resource path becomes SceneData/ plus the full name; if nothing
		// loads, only a log line follows and the heartbeat keeps playing.
		if (string.IsNullOrEmpty (scene.sceneDataPath)) {
			scene.sceneDataPath = "SceneData/" + scene.fullName;
		}
		nextSceneData = Resources.Load<SceneData> (scene.sceneDataPath);
		if (nextSceneData != null) {
			game.assetBundles.DoneLoadingNextSceneBundles += this.GoToNextScene;
			game.assetBundles.LoadNextSceneABundles (nextSceneData, game.lang, true);
		} else {
			Debug.Log ("[SceneLoaderAsync] NO SCENE DATA FOR " + scene.fullName);
		}
	}

	private void GoToNextScene() {
		Resources.UnloadAsset (nextSceneData);
		StopHeart ();
		game.assetBundles.DoneLoadingNextSceneBundles -= this.GoToNextScene;
		Application.LoadLevel (scene.fullName);
	}


#region heart beat
	private void StartHeart() {
		// The looping source is added to the controller's own object using the SFX mixer group;
		// StopHeart removes it again.
		heartBeatLoopSource = GameController.current.audioSourceSelf.gameObject.AddComponent<AudioSource>();
		heartBeatLoopSource.outputAudioMixerGroup = GameController.current.audioSFX.outputAudioMixerGroup;
		heartBeatLoopSource.clip = clipLoop;
		heartBeatLoopSource.loop = true;
		heartBeatLoopSource.Play();
	}

	private void StopHeart() {
		if (heartBeatLoopSource != null) {
			heartBeatLoopSource.Stop ();
			Destroy (heartBeatLoopSource);
		}
	}
#endregion

	void OnDestroy() {
		game.assetBundles.DoneLoadingNextSceneBundles -= this.GoToNextScene;
		duration = 0.5f;
		sayLoading = true;
		base.StopAllCoroutines ();
		this.StopHeart ();
	}
}
