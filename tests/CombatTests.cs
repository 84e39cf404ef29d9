using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CombatTests : EngineTest
{
	/// <summary>
	/// The enemies are appended in the order the test then beats them.
	/// </summary>
	static EnemyCombatQueue Queue (params InputActionName[] enemies)
	{
		EnemyCombatQueue queue = new GameObject ("enemies").AddComponent<EnemyCombatQueue> ();
		queue.enemies.AddRange (enemies);
		return queue;
	}

	[Fact]
	public void TriggerCombatIsFoughtFromItsCheckpointThenClearsTheHooks ()
	{
		GameController game = Started ();
		GameObject go = new GameObject ("trigger");
		// The object is inactive while the trigger and its fields are set, so the trigger is
		// enabled only once its checkpoint and queue are in place.
		go.SetActive (false);
		TriggerCombat trigger = go.AddComponent<TriggerCombat> ();
		trigger.checkPointTrigger = Checkpoint ("combat");
		trigger.combatQueue = Queue (InputActionName.ATTACK_LEFT, InputActionName.ATTACK_FRONT);
		go.SetActive (true);
		Player.Step ();
		// After a frame the game is still exploring, because the fight waits for its checkpoint to
		// be done.
		Assert.Equal (GameStates.Explore, game.state);
		trigger.checkPointTrigger.OnCheckPointDone ();
		Assert.Equal (GameStates.Combat, game.state);
		Assert.True (game.input.attackMode);

		// Only the head of the queue can be beaten. Right and up before left beat nothing, left
		// beats the first attack, and up then beats the front attack and ends the fight.
		Tap (KeyCode.RightArrow);
		Tap (KeyCode.UpArrow);
		Assert.Equal (0, Count ("beaten"));
		Tap (KeyCode.LeftArrow);
		Assert.Equal (1, Count ("beaten"));
		Assert.False (trigger.isDone);
		Tap (KeyCode.UpArrow);
		Assert.True (trigger.isDone);
		Assert.Equal (GameStates.Explore, game.state);
		Assert.False (game.input.attackMode);
		// Both static hooks are null once the fight is over.
		Assert.Null (Combat.combatQueue);
		Assert.Null (Combat.onCombatComplete);
	}

	[Fact]
	public void TriggerCombatWithoutCheckpointStartsOnEnable ()
	{
		GameController game = Started ();
		// With no checkpoint, adding the trigger starts combat at once, and with nothing queued
		// the next frame ends it.
		TriggerCombat trigger = new GameObject ("trigger").AddComponent<TriggerCombat> ();
		Assert.True (trigger.isStarted);
		Assert.Equal (GameStates.Combat, game.state);
		Player.Step ();
		Assert.True (trigger.isDone);
		Assert.Equal (GameStates.Explore, game.state);
	}

	[Fact]
	public void StartCombatOnCheckpointAnswersOnlyItsOwn ()
	{
		GameController game = Started ();
		StartCombatOnCheckpoint start = new GameObject ("start").AddComponent<StartCombatOnCheckpoint> ();
		start.checkpoint = Checkpoint ("own");
		start.combatQueue = Queue (InputActionName.ATTACK_RIGHT);
		CheckPoint other = Checkpoint ("other");
		// The other checkpoint knows the start object as well, yet finishing that checkpoint must
		// not begin the fight.
		other.RegisterGameObject (start.gameObject);
		Player.Step ();
		other.OnCheckPointDone ();
		Assert.Equal (GameStates.Explore, game.state);
		start.checkpoint.OnCheckPointDone ();
		Assert.Equal (GameStates.Combat, game.state);
		Tap (KeyCode.RightArrow);
		Assert.True (start.isDone);
	}

	[Fact]
	public void SwordSwipesAnimateDuringCombatOnlyAndReuseTheNewest ()
	{
		GameController game = Program.Controller ();
		GameObject pool = new GameObject ("pool");
		List<RawImage> images = new List<RawImage> ();
		// The two swipe images are made as children of the pool before the pool component is
		// added.
		for (int i = 0; i < 2; i++) {
			GameObject image = new GameObject ("swipe" + i);
			image.transform.SetParent (pool.transform);
			images.Add (image.AddComponent<RawImage> ());
		}
		SwordSwipePool swipes = pool.AddComponent<SwordSwipePool> ();
		swipes.DoSwipe (10, 10, new Vector2 (100, 0));
		// Outside combat a swipe enables neither image.
		Assert.False (images [0].enabled || images [1].enabled);

		Combat.combatQueue = Queue (InputActionName.ATTACK_LEFT);
		game.state = GameStates.Combat;
		swipes.DoSwipe (10, 10, new Vector2 (100, 0));
		Assert.True (images [0].enabled);
		// The image starts fully transparent. A swipe along (100, 0) turns it to a z angle of 270,
		// and DeltaAngle (0, 270) gives -90, checked to 3 decimal places.
		Assert.Equal (0, images [0].color.a);
		Assert.Equal (-90, Mathf.DeltaAngle (0, images [0].rectTransform.localRotation.eulerAngles.z), 3);
		// The image stays enabled for six frames and is hidden on the seventh.
		Player.Step (6);
		Assert.True (images [0].enabled);
		Player.Step ();
		Assert.False (images [0].enabled);

		// Three swipes are made two frames apart with only two images. Image 1 is hidden three
		// frames after the third swipe, but image 0 stays until the seventh frame after it, so the
		// third swipe went to image 0.
		swipes.DoSwipe (0, 0, Vector2.up);
		Player.Step (2);
		swipes.DoSwipe (0, 0, Vector2.up);
		Player.Step (2);
		swipes.DoSwipe (0, 0, Vector2.up);
		Player.Step (3);
		Assert.False (images [1].enabled);
		Assert.True (images [0].enabled);
		Player.Step (4);
		Assert.False (images [0].enabled);
	}
}
