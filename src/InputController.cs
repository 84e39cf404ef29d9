using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Reads the keyboard. Each query gives the action, or null when it is not active, not on, or the
/// controller is disabled.
/// </summary>
public class InputController : MonoBehaviour
{
	static readonly KeyCode[] keys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.LeftArrow, KeyCode.RightArrow, KeyCode.LeftShift, KeyCode.LeftControl, KeyCode.Space, KeyCode.Return };
	static readonly InputActionName[] moveActions = { InputActionName.MOVE_FORWARD, InputActionName.MOVE_BACKWARD, InputActionName.TURN_LEFT, InputActionName.TURN_RIGHT, InputActionName.RUN, InputActionName.WALK, InputActionName.TAP, InputActionName.DRAW };
	static readonly InputActionName[] attackActions = { InputActionName.ATTACK_FRONT, InputActionName.MOVE_BACKWARD, InputActionName.ATTACK_LEFT, InputActionName.ATTACK_RIGHT, InputActionName.RUN, InputActionName.WALK, InputActionName.TAP, InputActionName.DRAW };

	/// <summary>
	/// Left, Right and Up give the attacks instead of turning and walking.
	/// </summary>
	public bool attackMode = false;

	private List<InputActionName> active;

	void Awake ()
	{
		SetupBlakeControls ();
	}

	public InputActionName? justDid (InputActionName action)
	{
		return Check (action, Input.GetKeyDown);
	}

	public InputActionName? isDoing (InputActionName action)
	{
		return Check (action, Input.GetKey);
	}

	public InputActionName? hasDone (InputActionName action)
	{
		return Check (action, Input.GetKeyUp);
	}

	InputActionName? Check (InputActionName action, Func<KeyCode, bool> key)
	{
		if (!enabled || !active.Contains (action))
			return null;
		InputActionName[] actions = attackMode ? attackActions : moveActions;
		for (int i = 0; i < keys.Length; i++) {
			if (actions [i] == action && key (keys [i]))
				return action;
		}
		return null;
	}

	public void SetupBlakeControls ()
	{
		active = new List<InputActionName> ((InputActionName[])Enum.GetValues (typeof(InputActionName)));
	}

	public void SetupMetaControls ()
	{
		active = new List<InputActionName> { InputActionName.TAP, InputActionName.DRAW, InputActionName.ATTACK_LEFT, InputActionName.ATTACK_RIGHT, InputActionName.ATTACK_FRONT };
	}

	/// <summary>
	/// The move and turn actions come first in InputActionName.
	/// </summary>
	public void NoAxes ()
	{
		active.RemoveAll (a => a <= InputActionName.TURN_RIGHT);
	}
}
