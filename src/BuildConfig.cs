using UnityEngine;

/// <summary>
/// The scenes in build order, loaded from Resources/BuildConfig.
/// </summary>
public class BuildConfig : ScriptableObject
{
	public SceneDescriptor[] scenes;

	public SceneDescriptor getSceneDescriptor (int index)
	{
		if (index < 0 || index >= scenes.Length)
			return null;
		return scenes [index];
	}
}
