/*
 * Drives hero-side behaviours through held keys and frames, after Started puts the example scene
 * in Explore. The behaviours are a tutorial chaining seven dialogues, a stealth area judging
 * walking pace, a footstep player and a checkpoint-driven timer. Results are read from Probe lists
 * of validated checkpoints, from dialogue flags and from counts of Player.log lines.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class HeroTests : EngineTest
{
	/// <summary>
	/// Builds a dialogue of one 0.5 s sound with a 0.2 s post delay on the controller's SFX source,
	/// so GameController.current must exist before this is called.
	/// </summary>
	static DialogueSequence Dialogue (GameObject go, bool loop)
	{
		DialogueSequence d = go.AddComponent<DialogueSequence> ();
		d.sounds.Add (Program.NamedSound ("line", 0.5f));
		d.source = GameController.current.audioSFX;
		d.loop = loop;
		d.postDelay = 0.2f;
		return d;
	}

	[Fact]
	public void TutorialRunsFromItsCheckpointToItsEnd ()
	{
		Started ();
		Transform hero = Hero.current.transform;
		GameObject go = new GameObject ("tutorial");
		TutorialMovement tutorial = go.AddComponent<TutorialMovement> ();
		tutorial.walkDistance = 1;
		tutorial.turnAngle = 45;
		tutorial.partie1Start = Checkpoint ("partie1");
		tutorial.tutoFini = Checkpoint ("fini");
		Probe done = Watch (tutorial.tutoFini);
		tutorial.dialogue1 = Dialogue (go, false);
		tutorial.instructions1 = Dialogue (go, true);
		tutorial.felicitations1 = Dialogue (go, false);
		tutorial.instructions2 = Dialogue (go, true);
		tutorial.felicitations2 = Dialogue (go, false);
		tutorial.instructions3 = Dialogue (go, true);
		tutorial.felicitations3 = Dialogue (go, false);
		// Down is pressed before the start checkpoint and released after it. The hero must still
		// not move while the first dialogue plays.
		Input.Press (KeyCode.DownArrow);
		Player.Step ();
		tutorial.partie1Start.OnCheckPointDone ();
		Player.Step ();
		Input.Release (KeyCode.DownArrow);
		Vector3 still = hero.position;
		StepUntil (() => tutorial.dialogue1.isDone);
		Assert.Equal (still, hero.position);

		Input.Press (KeyCode.UpArrow);
		Input.Press (KeyCode.RightArrow);
		// Turning is refused while the first instructions play: the heading stays at 0 even with
		// Right held.
		StepUntil (() => tutorial.instructions1.playCountNoPostDelay > 0);
		Assert.Equal (0, hero.eulerAngles.y, 3);
		StepUntil (() => tutorial.felicitations1.isDone);
		Assert.True (Vector3.Distance (hero.position, still) >= 1);
		Assert.True (tutorial.instructions1.isDone);
		Input.Release (KeyCode.UpArrow);
		StepUntil (() => tutorial.instructions2.isDone);
		// Holding Right through the second instructions turns the hero by at least the 45-degree
		// turnAngle.
		Assert.InRange (hero.eulerAngles.y, 45, 47);
		Input.Release (KeyCode.RightArrow);
		StepUntil (() => tutorial.instructions3.playCountNoPostDelay > 0);
		// The last part waits for Space, not for time, so 30 frames pass with no validation.
		Player.Step (30);
		Assert.Empty (done.validated);
		Tap (KeyCode.Space);
		StepUntil (() => done.validated.Count > 0);
	}

	[Fact]
	public void StealthAreaFailsAWrongPaceUnlessCorrectedOrLeft ()
	{
		Started ();
		Transform hero = Hero.current.transform;
		GameObject area = new GameObject ("area");
		area.transform.position = new Vector3 (0, 0, 12);
		BoxCollider box = area.AddComponent<BoxCollider> ();
		box.isTrigger = true;
		// The trigger spans z from 2 to 22 and x from -1 to 1. Walking forward enters it, and x =
		// 10 is outside it.
		box.size = new Vector3 (2, 2, 20);
		StealthArea stealth = area.AddComponent<StealthArea> ();
		stealth.timerDuration = 1;
		stealth.mauvaiseVitesse = Checkpoint ("mauvaiseVitesse");
		Probe failures = Watch (stealth.mauvaiseVitesse);

		Input.Press (KeyCode.UpArrow);
		// A normal walking pace is tolerated for 80 frames but fails once within the next 30.
		Player.Step (80);
		Assert.Empty (failures.validated);
		Player.Step (30);
		Assert.Single (failures.validated);

		hero.position = new Vector3 (10, 0, 0);
		Player.Step ();
		hero.position = new Vector3 (0, 0, 4);
		Player.Step (30);
		// Holding LeftControl inside the area adds no failure over 120 frames. Releasing it and
		// leaving within 2 frames adds none either.
		Input.Press (KeyCode.LeftControl);
		Player.Step (120);
		Assert.Single (failures.validated);

		Input.Release (KeyCode.LeftControl);
		Player.Step (2);
		hero.position = new Vector3 (10, 0, 0);
		Player.Step (120);
		Assert.Single (failures.validated);

		// With stop cleared, standing still inside for 30 frames and then leaving still adds no
		// failure.
		stealth.stop = false;
		Input.Release (KeyCode.UpArrow);
		hero.position = new Vector3 (0, 0, 4);
		Player.Step (30);
		hero.position = new Vector3 (10, 0, 0);
		Player.Step (120);
		Assert.Single (failures.validated);
	}

	[Fact]
	public void StepsPlayWhileMovingAtMostOncePerInterval ()
	{
		// 16 moving frames at 0.125 s are 2 s of walking and yield 4 wood plays. The 16 still
		// frames add none, and the stone sound never plays on a wood floor.
		Player.frameTime = 0.125f;
		AudioManager sounds = new GameObject ("audio").AddComponent<AudioManager> ();
		foreach (string type in new [] { "WOOD", "WOOD", "STONE" }) {
			Sound s = Program.NamedSound (type.ToLower (), 0.1f);
			s.description.category = "steps";
			s.description.type = type;
			sounds.sounds.Add (s);
		}
		GameObject walker = new GameObject ("walker");
		StepsPlayer steps = walker.AddComponent<StepsPlayer> ();
		steps.source = walker.AddComponent<AudioSource> ();
		steps.stepCategory = "steps";
		steps.floorType = FloorTypes.Wood;
		for (int i = 0; i < 16; i++) {
			walker.transform.position += Vector3.forward;
			Player.Step ();
		}
		Player.Step (16);
		Assert.Equal (4, Count ("plays wood once at 0.4"));
		Assert.Equal (0, Count ("plays stone"));
	}

	[Fact]
	public void TimerValidatesItsEndUnlessStoppedFirst ()
	{
		Timer timer = new GameObject ("timer").AddComponent<Timer> ();
		timer.duration = 1;
		timer.timerStartCheckpoint = Checkpoint ("start");
		timer.timerStopCheckpoint = Checkpoint ("stop");
		timer.timerEndCheckpoint = Checkpoint ("end");
		Probe end = Watch (timer.timerEndCheckpoint);
		Player.Step ();
		timer.timerStartCheckpoint.OnCheckPointDone ();
		Player.Step (30);
		// Stopping after 30 frames cancels the run, so 60 more frames end nothing.
		timer.timerStopCheckpoint.OnCheckPointDone ();
		Player.Step (60);
		Assert.Empty (end.validated);
		timer.timerStartCheckpoint.OnCheckPointDone ();
		// After the restart, the 1 s duration ends after more than 59 frames and at most 61.
		Player.Step (59);
		Assert.Empty (end.validated);
		Player.Step (2);
		Assert.Single (end.validated);
	}
}
