using UnityEngine;
using System;

/// <summary>
/// Each enemy of combatQueue is beaten by its attack, in order. When none is left the state goes
/// back to Explore and onCombatComplete is called.
/// </summary>
public class Combat : GameState
{
	public static EnemyCombatQueue combatQueue;
	public static Action onCombatComplete;

	int enemy = 0;

	public Combat () : base ()
	{
	}

	public override void Initialize ()
	{
		input.attackMode = true;
	}

	int EnemyCount ()
	{
		return combatQueue == null ? 0 : combatQueue.enemies.Count;
	}

	public override void Update ()
	{
		if (enemy < EnemyCount () && input.justDid (combatQueue.enemies [enemy]) != null) {
			Debug.Log ("[Combat] enemy " + enemy + " beaten");
			enemy++;
		}
		if (enemy < EnemyCount ())
			return;
		game.state = GameStates.Explore;
		if (onCombatComplete != null) {
			onCombatComplete ();
		}
	}

	public override void Destroy ()
	{
		input.attackMode = false;
	}
}
