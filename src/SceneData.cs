/*
 * Asset naming one scene's path, language id, file name, and scene and shared bundle names.
 */
using UnityEngine;

[System.Serializable]
public class SceneData : ScriptableObject {

	[SerializeField]
	public string scenePath;
	[SerializeField]
	public string sceneLangID;
	[SerializeField]
	public string sceneFileName;
	[SerializeField]
	public string[] sceneAssetBundleNames;
	[SerializeField]
	public string[] commonAssetBundleNames;

}
