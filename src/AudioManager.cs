using UnityEngine;
using System.Collections.Generic;

public class AudioManager : MonoBehaviour
{
	public static AudioManager instance;

	public List<Sound> sounds = new List<Sound> ();

	void Awake ()
	{
		instance = this;
	}

	public Sound getSoundByName (string name)
	{
		return sounds.Find (s => s.description.name == name);
	}

	/// <summary>
	/// Null when no sound has that category and type.
	/// </summary>
	public List<Sound> getSoundListCategoryType (string category, string type)
	{
		List<Sound> list = sounds.FindAll (s => s.description.category == category && s.description.type == type);
		return list.Count > 0 ? list : null;
	}

	public Sound getRandomSoundFromList (List<Sound> list)
	{
		return list [Random.Range (0, list.Count)];
	}
}
