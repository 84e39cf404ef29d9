/*
 * Follows scene start-up and transitions. It covers a first scene applying saved data, a later
 * scene placing the hero, the guards on LoadScene, the bundle loader, the instructions, menu mode
 * and a transport checkpoint. Each test builds the example controller and scene through Program,
 * steps frames, and reads state fields, log line counts and Player.loadedLevel, which stays null
 * until a level loads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

public class SceneFlowTests : EngineTest
{
	[Fact]
	public void FirstSceneStartsWithSavedDataAndDefaultSnapshot ()
	{
		// Saved lives of 5 reach game.lives only on this first scene. The later-scene test, with
		// hasStarted set, keeps 0.
		PlayerPrefs.SetInt ("boughtLives", 5);
		GameController game = Program.Controller ();
		game.lang = Lang.EN;
		SceneConfig scene = Program.Scene (0);
		scene.startingGameState = GameStates.Explore;
		CheckPoint check = Checkpoint ("start");
		// A null entry in checkpointsToActivate is tolerated.
		scene.checkpointsToActivate = new List<CheckPoint> { null, check };
		Probe probe = Watch (check);
		SceneDescriptor started = null;
		GameController.onSceneStarted = d => started = d;

		Player.Step ();
		Assert.Equal (GameStates.Explore, game.state);
		Assert.True (game.canLoadNewScene && game.hasStarted);
		Assert.Equal (5, game.lives);
		Assert.Equal (1, Count ("goes to snapshot mix-par-defaut"));
		// onSceneStarted fires on the second frame, not the first. The checkpoint is validated
		// within the following 60 frames.
		Assert.Null (started);
		Player.Step ();
		Assert.Equal ("Instructions", started.fullName);
		Assert.Equal ("Instructions", game.gameData.currentScene);
		Assert.Empty (probe.validated);
		Player.Step (60);
		Assert.Single (probe.validated);
		Hero.current.masterMix.GetFloat ("masterVolume", out float volume);
		Assert.Equal (0, volume);
	}

	[Fact]
	public void LaterSceneKeepsGameDataAndTakesItsOwnSnapshotAndFloor ()
	{
		PlayerPrefs.SetInt ("boughtLives", 5);
		GameController game = Program.Controller ();
		game.hasStarted = true;
		SceneConfig scene = Program.Scene (1);
		scene.mixerSnapshot = new AudioMixerSnapshot { name = "fr" };
		scene.defaultFloorType = FloorTypes.Wood;
		// The hero takes the scene's transform: (3, 0, 4) puts it 5 units from the origin, with a
		// yaw of 90.
		scene.transform.position = new Vector3 (3, 0, 4);
		scene.transform.rotation = Quaternion.Euler (0, 90, 0);
		Player.Step ();
		Assert.Equal (1, Count ("goes to snapshot fr"));
		Assert.Equal (FloorTypes.Wood, Hero.current.GetComponent<StepsPlayer> ().floorType);
		Assert.Equal (5, Hero.current.transform.position.magnitude, 3);
		Assert.Equal (90, Hero.current.transform.eulerAngles.y, 3);
		Assert.Equal (0, game.lives);
	}

	[Fact]
	public void LoadSceneOnlyOnceTheSceneHasStarted ()
	{
		GameController game = Program.Controller ();
		Program.Scene (0).startingGameState = GameStates.Explore;
		// LoadScene before the first frame is ignored. After that frame, two calls load only once.
		game.LoadScene (1);
		Assert.Null (Player.loadedLevel);
		Player.Step ();
		game.LoadScene (1);
		game.LoadScene (1);
		Assert.Equal (1, Count ("LoadLevel Loading"));
	}

	[Fact]
	public void LoaderFetchesTheBundlesThenStartsTheNextScene ()
	{
		string cdn = Directory.CreateTempSubdirectory ().FullName;
		// The temp folder serves as the bundle server. "and" matches the platform short name, and
		// the file holds three known bytes.
		Directory.CreateDirectory (cdn + "/assetbundles/1.0/and");
		File.WriteAllBytes (cdn + "/assetbundles/1.0/and/common", new byte[] { 1, 2, 3 });
		GameController game = Started (0);
		game.assetBundles.baseUrl = new Uri (cdn + "/").AbsoluteUri;
		Program.RegisterScenes ();
		game.LoadScene (1);
		StepUntil (() => "Tutorial".Equals (Player.loadedLevel));
		Assert.Equal (new byte[] { 1, 2, 3 }, game.assetBundles.bundles ["common"]);
		Assert.Equal (2, Count ("[AssetBundleManager] tutorial"));
		// When Tutorial loads, the state stays NULL until the next frame, which sets the scene
		// index and enables input.
		Assert.Equal (GameStates.NULL, game.state);
		Assert.Equal (3, game.GetComponentsInChildren<AudioSource> ().Length);
		Player.Step ();
		Assert.Equal (1, SceneConfig.current.currentSceneIndex);
		Assert.True (game.input.enabled);
	}

	[Theory]
	[InlineData (true)]
	[InlineData (false)]
	public void InstructionsEndOnTheirClipOrOnDraw (bool draw)
	{
		GameController game = Program.Controller ();
		Program.Scene (0);
		// Without a starting state, the scene opens in Instructions and plays the instructions
		// clip. After 60 more frames nothing has loaded yet.
		Player.Step (2);
		Assert.Equal (GameStates.Instructions, game.state);
		Assert.Equal (1, Count ("plays ABL_instructions"));
		Player.Step (60);
		Assert.Null (Player.loadedLevel);
		// Return ends the instructions early. Otherwise 121 more frames let the clip end. Both
		// paths load "Loading".
		if (draw)
			Tap (KeyCode.Return);
		else
			Player.Step (121);
		Assert.Equal ("Loading", Player.loadedLevel);
	}

	[Fact]
	public void MenuTurnsAttackModeOnAndOff ()
	{
		GameController game = Program.Controller ();
		game.state = GameStates.Menu;
		// Menu state turns on menuMode and attackMode, so Left maps to ATTACK_LEFT rather than
		// TURN_LEFT. isDoing gives null for an action that is not active.
		Assert.True (game.menuMode && game.input.attackMode);
		Input.Press (KeyCode.LeftArrow);
		Assert.NotNull (game.input.isDoing (InputActionName.ATTACK_LEFT));
		Assert.Null (game.input.isDoing (InputActionName.TURN_LEFT));
		game.state = GameStates.Explore;
		Assert.False (game.menuMode || game.input.attackMode);
	}

	[Fact]
	public void TransportLoadsOnceForItsOwnCheckpoint ()
	{
		GameController game = Started ();
		CheckPoint own = Checkpoint ("own"), other = Checkpoint ("other");
		own.transform.position = new Vector3 (0, 0, 3);
		own.gameObject.AddComponent<BoxCollider> ().isTrigger = true;
		GameObject go = new GameObject ("transport");
		// The object stays inactive while its checkpoint is set, so it sees the checkpoint when
		// enabled. Both objects are kept across the load.
		go.SetActive (false);
		go.AddComponent<Transport> ().checkpointThatTriggersTransport = own;
		go.SetActive (true);
		UnityEngine.Object.DontDestroyOnLoad (go);
		UnityEngine.Object.DontDestroyOnLoad (own);
		// Another checkpoint's completion loads nothing. Walking into the transport's own trigger
		// does load.
		other.OnCheckPointDone ();
		Assert.Null (Player.loadedLevel);
		Input.Press (KeyCode.UpArrow);
		StepUntil (() => Player.loadedLevel != null);
		// Completing the own checkpoint again, even with canLoadNewScene set back to true, does
		// not load a second time.
		game.canLoadNewScene = true;
		own.OnCheckPointDone ();
		Assert.Equal (1, Count ("LoadLevel Loading"));
	}
}
