// The start: does the engine's part, and no more, for the game's scripts on the engine stand-in.
// It builds the first scene as the engine would load it, registers builders for the loading scene
// and for the scenes of BuildConfig, then runs frames until the next scene has started.
using System;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;

public static class Program
{
	/// <summary>
	/// The persistent GameController object with its input, sounds, audio sources and bundle loader.
	/// </summary>
	public static GameController Controller ()
	{
		GameObject go = new GameObject ("GameController");
		go.AddComponent<InputController> ();
		go.AddComponent<AssetBundleManager> ().baseUrl = new Uri (Path.Combine (AppContext.BaseDirectory, "cdn") + "/").AbsoluteUri;
		go.AddComponent<AudioManager> ().sounds.Add (NamedSound ("ABL_instructions", 3));
		GameController game = go.AddComponent<GameController> ();
		game.audioSFX = go.AddComponent<AudioSource> ();
		game.audioCinematic = go.AddComponent<AudioSource> ();
		game.audioSourceSelf = go.AddComponent<AudioSource> ();
		return game;
	}

	/// <summary>
	/// A blank placeholder clip.
	/// </summary>
	public static AudioClip Clip (string name, float seconds)
	{
		return AudioClip.Create (name, (int)(seconds * 44100), 1, 44100, false);
	}

	public static Sound NamedSound (string name, float seconds)
	{
		Sound sound = new Sound { audioClip = Clip (name, seconds) };
		sound.description.name = name;
		return sound;
	}

	/// <summary>
	/// The scene of that build index: "Main Camera", the hero and the scene object. The first scene
	/// starts with the instructions.
	/// </summary>
	public static SceneConfig Scene (int index)
	{
		new GameObject ("Main Camera").AddComponent<Camera> ();
		GameObject hero = new GameObject ("Hero");
		AudioMixer mix = new AudioMixer { name = "master" };
		mix.snapshots.Add (new AudioMixerSnapshot { name = "mix-par-defaut", audioMixer = mix });
		hero.AddComponent<Hero> ().masterMix = mix;
		hero.AddComponent<BoxCollider> ();
		hero.AddComponent<StepsPlayer> ().source = hero.AddComponent<AudioSource> ();
		SceneConfig scene = new GameObject (GameController.current.gameData.buildConfig.getSceneDescriptor (index).fullName).AddComponent<SceneConfig> ();
		scene.currentSceneIndex = index;
		scene.nextSceneIndex = index + 1;
		scene.startingGameState = index == 0 ? GameStates.Instructions : GameStates.Explore;
		return scene;
	}

	public static void Loading ()
	{
		SceneLoaderAsync loader = new GameObject ("Loading").AddComponent<SceneLoaderAsync> ();
		loader.clip = Clip ("loading", 1);
		loader.clipLoadingVoiceFr = Clip ("chargement-fr", 1.5f);
		loader.clipLoadingVoiceEn = Clip ("loading-en", 1.5f);
		loader.clipLoop = Clip ("heartbeat", 1);
	}

	/// <summary>
	/// Builders for the loading scene, and for each scene of BuildConfig by name.
	/// </summary>
	public static void RegisterScenes ()
	{
		Player.scenes ["Loading"] = Loading;
		SceneDescriptor[] scenes = GameController.current.gameData.buildConfig.scenes;
		for (int i = 0; i < scenes.Length; i++) {
			int index = i;
			Player.scenes [scenes [i].fullName] = () => Scene (index);
		}
	}

	public static int Main ()
	{
		Controller ();
		RegisterScenes ();
		Scene (0);
		int started = 0;
		GameController.onSceneStarted = scene => {
			Debug.Log ("[Example] scene started: " + scene.fullName);
			started++;
		};
		for (int frame = 0; frame < 60 * 60 && started < 2; frame++) {
			Player.Step ();
		}
		Debug.Log (started < 2 ? "[Example] the next scene did not start in time" : "[Example] done after " + Time.time.ToString ("F2") + " s of game time");
		return started < 2 ? 1 : 0;
	}
}
