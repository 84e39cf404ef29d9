using UnityEngine;

[System.Serializable]
public class GameData
{
	public Lang lang = Lang.FR;
	public string currentScene = "";
	public bool allCreditsRead = false;
	public Stats stats = new Stats ();
	public BuildConfig buildConfig = Resources.Load<BuildConfig> ("BuildConfig");

	/// <summary>
	/// Values never saved keep their current value.
	/// </summary>
	public void ReadPlayerPrefs ()
	{
		lang = (Lang)PlayerPrefs.GetInt ("lang", (int)lang);
		currentScene = PlayerPrefs.GetString ("currentScene", currentScene);
		allCreditsRead = PlayerPrefs.GetInt ("allCreditsRead", allCreditsRead ? 1 : 0) == 1;
		stats.boughtLives = PlayerPrefs.GetInt ("boughtLives", stats.boughtLives);
	}

	public void WritePlayerPrefs ()
	{
		PlayerPrefs.SetInt ("lang", (int)lang);
		PlayerPrefs.SetString ("currentScene", currentScene);
		PlayerPrefs.SetInt ("allCreditsRead", allCreditsRead ? 1 : 0);
		PlayerPrefs.Save ();
	}

	public void WriteFULLStats ()
	{
		PlayerPrefs.SetInt ("boughtLives", stats.boughtLives);
		WritePlayerPrefs ();
	}
}
