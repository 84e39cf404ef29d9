using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>Each test starts on a fresh engine; the helpers press keys and step frames as a player would.</summary>
public abstract class EngineTest
{
	protected EngineTest ()
	{
		Player.Reset ();
	}

	protected static void Tap (KeyCode key)
	{
		Input.Press (key);
		Player.Step ();
		Input.Release (key);
		Player.Step ();
	}

	/// <summary>Steps until the condition holds; sleepMs lets real time pass for answers from the network.</summary>
	protected static void StepUntil (Func<bool> condition, int frames = 3000, int sleepMs = 0)
	{
		while (!condition ()) {
			Assert.True (frames-- > 0, "the condition never held");
			Player.Step ();
			System.Threading.Thread.Sleep (sleepMs);
		}
	}

	protected static int Count (string text)
	{
		return Player.log.FindAll (line => line.Contains (text)).Count;
	}

	protected static CheckPoint Checkpoint (string name)
	{
		return new GameObject (name).AddComponent<CheckPoint> ();
	}

	/// <summary>The checkpoints validated for its object.</summary>
	public class Probe : MonoBehaviour
	{
		public List<CheckPoint> validated = new List<CheckPoint> ();

		void OnCheckPointValidation (CheckPoint c)
		{
			validated.Add (c);
		}
	}

	protected static Probe Watch (CheckPoint c)
	{
		Probe probe = new GameObject ("probe").AddComponent<Probe> ();
		c.RegisterGameObject (probe.gameObject);
		return probe;
	}

	/// <summary>The example's GameController and its scene of that index, started in Explore.</summary>
	protected static GameController Started (int index = 1)
	{
		GameController game = Program.Controller ();
		Program.Scene (index).startingGameState = GameStates.Explore;
		Player.Step (2);
		return game;
	}
}
