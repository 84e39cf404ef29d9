using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Validated by the hero entering its trigger, or by a call. Each validation sends
/// OnCheckPointValidation(this) to every registered object.
/// </summary>
public class CheckPoint : MonoBehaviour
{
	public bool checkForComponentValue = true;

	private List<GameObject> registered = new List<GameObject> ();

	public void RegisterGameObject (GameObject go)
	{
		registered.Add (go);
	}

	public void OnCheckPointDone ()
	{
		Debug.Log ("[CheckPoint] " + name + " done");
		foreach (GameObject go in registered.ToArray ()) {
			go.SendMessage ("OnCheckPointValidation", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	void OnTriggerEnter (Collider other)
	{
		if (Hero.current != null && other.gameObject == Hero.current.gameObject) {
			OnCheckPointDone ();
		}
	}
}
