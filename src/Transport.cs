/*
 * When its registered checkpoint validates, asks the current scene config to load the next scene,
 * once per instance via hasTransported.
 */
using UnityEngine;

public class Transport : MonoBehaviour {

	public CheckPoint checkpointThatTriggersTransport;

	protected bool hasTransported = false;

	void Awake()
	{
		if (checkpointThatTriggersTransport != null)
		{
			checkpointThatTriggersTransport.RegisterGameObject(this.gameObject);
		}
	}

	void OnCheckPointValidation (CheckPoint chk)
	{
		if (checkpointThatTriggersTransport == null)
			return;
		if (checkpointThatTriggersTransport != chk)
			return;
		if (hasTransported)
			return;

		hasTransported = true;

		SceneConfig.current.TransportToNextScene();
	}
}
