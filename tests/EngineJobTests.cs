/*
 * Checks engine-side helpers one behaviour at a time. Each test builds its own GameObjects on the
 * engine that the base constructor resets, advances frames with Player.Step or key taps, and
 * asserts on component fields, saved preferences, or lines in Player.log and Player.screen. The
 * steps list collects events from coroutines and tree callbacks in the order they fire, so a
 * single assertion checks a whole sequence. Tests run one at a time, which matters because some of
 * them change engine globals such as Screen.dpi or Application.platform midway.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using datastructure;
using TBE_3DCore;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineJobTests : EngineTest
{
	/// <summary>
	/// Filled by Routine and the tree callbacks. xUnit builds a new instance for each test, so
	/// every test starts with an empty list.
	/// </summary>
	List<string> steps = new List<string> ();

	/// <summary>
	/// Adds one entry per resume, made of the name, the index and the frame, then yields. Routine
	/// ("a", 2), run one step a frame, leaves "a0@0" and then "a1@1".
	/// </summary>
	IEnumerator Routine (string name, int yields)
	{
		for (int i = 0; i < yields; i++) {
			steps.Add (name + i + "@" + Player.frame);
			yield return null;
		}
	}

	[Fact]
	public void SequencerRunsItsQueueInOrderOneStepAFrame ()
	{
		CoroutineSequencer seq = CoroutineSequencer.CreateSequencer (new GameObject ("seq"), true);
		seq.AddPlay (Routine ("a", 2));
		seq.AddPlay (Routine ("b", 1));
		// Unlike AddPlay, Add must not get this routine run, since "refused" is absent from the
		// expected entries.
		seq.Add (Routine ("refused", 1));
		// Four frames are enough. "a" runs on frames 0 and 1, "b" starts on frame 2 only after "a"
		// has ended, and frame 3 has nothing left to run.
		Player.Step (4);
		Assert.Equal (new [] { "a0@0", "a1@1", "b0@2" }, steps);
		Assert.False (seq.isPlaying);
		// Unity's overloaded equality reports a destroyed object as null, so this checks that the
		// sequencer was destroyed once its queue ran out.
		Assert.True (seq == null);
	}

	[Fact]
	public void TreeMovesWrapAroundAndDownValidatesALeaf ()
	{
		TreeStructure tree = new TreeStructure ();
		foreach (string name in new [] { "a", "b", "c" })
			tree.root.AddChild (new TreeNode { name = name, onSelect = n => steps.Add ("select " + n.name), onValidate = n => steps.Add ("validate " + n.name) });
		tree.onAnyValidate = n => steps.Add ("any " + n.name);
		// Down enters the children and selects a. Left wraps from the first child to c. The two
		// Right calls move from c to a to b but record only one select, for b.
		tree.Down ();
		tree.Left ();
		tree.Right (true);
		tree.Right ();
		// Down on b, which has no children, validates it and then calls the tree-wide
		// onAnyValidate, in that order.
		tree.Down ();
		tree.Up ();
		Assert.Equal (new [] { "select a", "select c", "select b", "validate b", "any b" }, steps);
		Assert.Same (tree.root, tree.currentNode);
	}

	[Fact]
	public void UtilsRoundTrips ()
	{
		Stats clone = (Stats)Utils.DeepCloneObject (new Stats { boughtLives = 7 });
		Assert.Equal (7, clone.boughtLives);
		// 0.1 + 0.2 is not exactly 0.3 as a double, so equality holds only if the text keeps every
		// digit.
		Assert.Equal (0.1 + 0.2, Utils.StringToDouble (Utils.DoubleToString (0.1 + 0.2)));
		Assert.Equal (0, Utils.StringToDouble (""));
		Assert.Equal ("5D41402ABC4B2A76B9719D911017C592", Utils.CalculateMD5Hash ("hello"));
		Assert.Equal (10, Utils.CentimeterToInch (Utils.InchToCentimeter (10)), 3);
		// At the starting dpi, 2 inches give 192 pixels, which is 96 per inch. Once Screen.dpi is
		// 300 they give 600, so the result is inches times dpi.
		Assert.Equal (192, Utils.InchToRealPixel (2));
		Screen.dpi = 300;
		Assert.Equal (600, Utils.InchToRealPixel (2));
		Assert.Equal ("file:///C:/a%20b", Utils.LocalPath ("C:\\a b"));
		Assert.Equal ("and", Utils.GetCurrentPlatformSmallName ());
		Application.platform = RuntimePlatform.IPhonePlayer;
		Assert.Equal ("ios", Utils.GetCurrentPlatformSmallName ());
		Assert.InRange (Utils.TimeMSDouble () - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds (), -1000, 1000);
		Assert.Contains (Utils.GetRandomEnum<Lang> (), new [] { Lang.FR, Lang.EN });
		string file = Path.GetTempFileName ();
		Assert.True (Utils.ByteArrayToFile (file, new byte[] { 4, 2 }));
		Assert.Equal (new byte[] { 4, 2 }, File.ReadAllBytes (file));
		Assert.False (Utils.ByteArrayToFile ("/no/such/dir/file", new byte[1]));
	}

	[Fact]
	public void CreditsScrollToTheirEndThenRestoreTheSoundAndSave ()
	{
		GameController game = Program.Controller ();
		game.audioCinematic.volume = 0.8f;
		GameObject credits = new GameObject ("credits");
		credits.transform.SetParent (new GameObject ("canvas").transform);
		// One child with a 1000-unit minimum height gives the layout group a known content height
		// to scroll through.
		new GameObject ("line").AddComponent<LayoutElement> ().minHeight = 1000;
		GameObject.Find ("line").transform.SetParent (credits.transform);
		credits.AddComponent<VerticalLayoutGroup> ();
		ScrollingCredits scrolling = credits.AddComponent<ScrollingCredits> ();
		// After 60 frames and a tap, SFX is still unmuted. 430 frames later the cinematic volume
		// has dropped from 0.8 to 0.1.
		Player.Step (60);
		Tap (KeyCode.Space);
		Assert.False (game.audioSFX.mute);
		Player.Step (430);
		Assert.Equal (0.1f, game.audioCinematic.volume);
		// The following taps alternate: first muted SFX with the volume back at 0.8, then 0.1
		// again.
		Tap (KeyCode.Space);
		Assert.True (game.audioSFX.mute);
		Assert.Equal (0.8f, game.audioCinematic.volume);
		Tap (KeyCode.Space);
		Assert.Equal (0.1f, game.audioCinematic.volume);
		Tap (KeyCode.Space);
		StepUntil (() => scrolling.done);
		Assert.InRange (credits.transform.localPosition.y, 1540, 1545);
		Assert.Equal (0.8f, game.audioCinematic.volume);
		Assert.False (game.audioSFX.mute);
		Assert.Equal (1, PlayerPrefs.GetInt ("allCreditsRead"));
	}

	[Fact]
	public void TextLocFollowsTheLanguageOnEnable ()
	{
		GameController game = Program.Controller ();
		game.lang = Lang.EN;
		GameObject go = new GameObject ("label");
		go.SetActive (false);
		TextLoc loc = go.AddComponent<TextLoc> ();
		loc.text = go.AddComponent<Text> ();
		loc.textFR = "Bonjour";
		loc.textEN = "Hello";
		go.SetActive (true);
		Assert.Equal ("Hello", loc.text.text);
		game.lang = Lang.FR;
		// Changing lang alone is not applied. Toggling enabled reruns OnEnable, which then picks
		// the French text.
		loc.enabled = false;
		loc.enabled = true;
		Assert.Equal ("Bonjour", loc.text.text);
	}

	[Fact]
	public void LayoutHeightFollowsTheText ()
	{
		GameObject go = new GameObject ("text");
		go.AddComponent<UIAutoTextHeight> ();
		Text text = go.GetComponent<Text> ();
		text.fontSize = 10;
		text.text = "a\nb\nc";
		// The height updates on a frame, not when the text is assigned. Three lines at size 10
		// give 30, and one line gives 10.
		Player.Step ();
		Assert.Equal (30, go.GetComponent<LayoutElement> ().minHeight);
		text.text = "a";
		Player.Step ();
		Assert.Equal (10, go.GetComponent<LayoutElement> ().preferredHeight);
	}

	[Fact]
	public void ProgressBarScaleIsClamped ()
	{
		GameObject go = new GameObject ("bar");
		go.SetActive (false);
		UIBottomProgressBar bar = go.AddComponent<UIBottomProgressBar> ();
		bar.barRectTransform = (RectTransform)go.transform;
		go.SetActive (true);
		Assert.Equal (0, go.transform.localScale.x);
		bar.Progress (0.4f);
		Assert.Equal (0.4f, go.transform.localScale.x);
		// Progress clamps the scale to the 0 to 1 range, so 1.3 gives 1 and -1 gives 0.
		bar.Progress (1.3f);
		Assert.Equal (1, go.transform.localScale.x);
		bar.Progress (-1);
		Assert.Equal (0, go.transform.localScale.x);
	}

	[Fact]
	public void AudioTestCirclesTheCamera ()
	{
		GameObject cam = new GameObject ("Main Camera");
		cam.AddComponent<Camera> ();
		cam.transform.position = new Vector3 (1, 2, 3);
		GameObject go = new GameObject ("orbit");
		go.AddComponent<AudioTestBehaviour> ();
		// After 45 frames the object is 4 units from the camera, level with it and 88 degrees
		// round in the x-z plane. That puts x at 4·cos 88° and z at -4·sin 88°.
		Player.Step (45);
		Vector3 offset = go.transform.position - cam.transform.position;
		Assert.Equal (4 * MathF.Cos (88 * Mathf.Deg2Rad), offset.x, 3);
		Assert.Equal (-4 * MathF.Sin (88 * Mathf.Deg2Rad), offset.z, 3);
		Assert.Equal (0, offset.y, 3);
	}

	[Fact]
	public void ScreenDebugLogsTheAudioEngineReadout ()
	{
		GameObject go = new GameObject ("tbe");
		go.AddComponent<TBSource> ();
		go.AddComponent<TBSource> ();
		go.AddComponent<TBE_ScreenDebug> ();
		Player.Step ();
		foreach (string line in new [] { "Core: v1.1.2", "License: NOT_LICENSED", "Num Sources: 2", "Sample Rate: 48000", "Buffer Size: 1024", "Model: " + SystemInfo.deviceModel })
			Assert.Contains (line, Player.log);
		Assert.Empty (Player.screen);
	}

	[Fact]
	public void SampleRateIsSetBeforeItsLevelLoads ()
	{
		int rate = 0;
		// Scene 2's load callback reads the output rate, so 22050 shows up only if the rate was
		// set before the level loaded.
		Player.scenes [2] = () => rate = AudioSettings.outputSampleRate;
		TBE_SRChange change = new GameObject ("sr").AddComponent<TBE_SRChange> ();
		change.SampleRate = 22050;
		change.LevelNumber = 2;
		Player.Step ();
		Assert.Equal (22050, rate);
		Assert.Equal (2, Player.loadedLevel);
	}
}
