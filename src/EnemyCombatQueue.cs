using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The enemies of one fight, in order, each given by the attack that beats it: ATTACK_LEFT,
/// ATTACK_RIGHT or ATTACK_FRONT, the side it comes from.
/// </summary>
public class EnemyCombatQueue : MonoBehaviour
{
	public List<InputActionName> enemies = new List<InputActionName> ();
}
