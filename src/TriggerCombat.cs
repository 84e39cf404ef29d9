/*
 * Starts combat with its enemy queue on enable when it has no trigger checkpoint, or when that
 * checkpoint validates; completion clears Combat's queue and callback and sets isDone.
 */
using datastructure;
using UnityEngine;

public class TriggerCombat : MonoBehaviour
{
	public EnemyCombatQueue combatQueue;

	public bool isStarted;
	public bool isDone;

	public CheckPoint checkPointTrigger;

	protected GameController game;

	void Start ()
	{
		game = GameController.current;
		// A combat already done does not register with its checkpoint.
		if (isDone) {
			return;
		}
		if (checkPointTrigger != null) {
			checkPointTrigger.RegisterGameObject (this.gameObject);
		}
	}

	void OnEnable() {
		// Without a checkpoint every enable starts combat; game is fetched here because OnEnable
		// can run before Start.
		if (checkPointTrigger != null) {
			return;
		}
		if (game == null) {
			game = GameController.current;
		}
		isStarted = true;
		Combat.combatQueue = combatQueue;
		Combat.onCombatComplete = onCombatComplete;
		game.state = GameStates.Combat;
	}

	void OnCheckPointValidation (CheckPoint c)
	{
		if (c == checkPointTrigger) {
			isStarted = true;
			Combat.combatQueue = combatQueue;
			Combat.onCombatComplete = onCombatComplete;
			game.state = GameStates.Combat;
		}
	}

	private void onCombatComplete ()
	{
		Combat.combatQueue = null;
		Combat.onCombatComplete = null;
		isDone = true;
	}
}
