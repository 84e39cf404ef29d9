using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Beside the GameController. Fetches the asset bundles of the next scene from baseUrl and keeps
/// their bytes by name.
/// </summary>
public class AssetBundleManager : MonoBehaviour
{
	public string baseUrl;
	public Dictionary<string, byte[]> bundles = new Dictionary<string, byte[]> ();

	public event Action DoneLoadingNextSceneBundles;

	/// <summary>
	/// The common bundles, the scene's bundles, then the scene's language bundle when it has one.
	/// DoneLoadingNextSceneBundles comes on a later frame, even with nothing to fetch.
	/// </summary>
	public void LoadNextSceneABundles (SceneData data, Lang lang, bool unused)
	{
		List<string> names = new List<string> ();
		names.AddRange (data.commonAssetBundleNames ?? new string[0]);
		names.AddRange (data.sceneAssetBundleNames ?? new string[0]);
		if (!string.IsNullOrEmpty (data.sceneLangID)) {
			names.Add (data.sceneLangID + "." + lang.ToString ().ToLower ());
		}
		StartCoroutine (LoadBundles (names));
	}

	IEnumerator LoadBundles (List<string> names)
	{
		yield return null;
		foreach (string name in names) {
			WWW www = new WWW (baseUrl + "assetbundles/" + GameController.VERSION + "/" + Utils.GetCurrentPlatformSmallName () + "/" + name);
			yield return www;
			if (string.IsNullOrEmpty (www.error)) {
				bundles [name] = www.bytes;
				Debug.Log ("[AssetBundleManager] loaded " + name);
			} else {
				Debug.LogError ("[AssetBundleManager] " + name + ": " + www.error);
			}
			www.Dispose ();
		}
		if (DoneLoadingNextSceneBundles != null) {
			DoneLoadingNextSceneBundles ();
		}
	}
}
