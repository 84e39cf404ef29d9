/*
 * Registers with its checkpoint and, when that checkpoint validates, gives Combat its enemy queue
 * and completion callback and switches to combat; completion sets isDone.
 */
using UnityEngine;

public class StartCombatOnCheckpoint : MonoBehaviour {

	public CheckPoint checkpoint;
	public EnemyCombatQueue combatQueue;

	public bool isDone;

	void Start() {
		if (checkpoint != null) {
			checkpoint.RegisterGameObject (this.gameObject);
		}
	}

	void OnCheckPointValidation(CheckPoint c) {
		if (checkpoint == c) {
			var game = GameController.current;
			Combat.combatQueue = combatQueue;
			Combat.onCombatComplete = onCombatComplete;
			game.state = GameStates.Combat;
		}
	}

	private void onCombatComplete() {
		isDone = true;
	}
}
