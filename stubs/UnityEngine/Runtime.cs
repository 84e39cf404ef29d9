// Stand-in for the Unity engine's runtime services (UnityEngine): Time, Debug, Application (with
// scene loading through the builders the host registers in Player.scenes), Screen, SystemInfo,
// Input (the keyboard, pressed by the host), PlayerPrefs (a JSON file under persistentDataPath)
// and Resources (JSON files under Resources/ beside the program).
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time, deltaTime, realtimeSinceStartup;
	}

	public static class Debug
	{
		public static void Log (object message)
		{
			Write ("", message);
		}

		public static void LogWarning (object message)
		{
			Write ("Warning: ", message);
		}

		public static void LogError (object message)
		{
			Write ("Error: ", message);
		}

		static void Write (string level, object message)
		{
			Player.log.Add (level + message);
			Console.WriteLine (level + message);
		}
	}

	public enum RuntimePlatform
	{
		OSXEditor,
		OSXPlayer,
		WindowsPlayer,
		WindowsEditor,
		IPhonePlayer,
		Android,
		LinuxPlayer
	}

	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static int targetFrameRate = -1;
		public static string persistentDataPath = Path.Combine (AppContext.BaseDirectory, "persistent");

		/// <summary>Destroys what is not DontDestroyOnLoad, then runs the scene's builder.</summary>
		public static void LoadLevel (int index)
		{
			Player.Load (index);
		}

		public static void LoadLevel (string name)
		{
			Player.Load (name);
		}
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080, sleepTimeout;
		public static float dpi;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class SystemInfo
	{
		public static string deviceModel = Environment.MachineName;
		public static string operatingSystem = RuntimeInformation.OSDescription;
	}

	public enum KeyCode
	{
		Return,
		Space,
		UpArrow,
		DownArrow,
		RightArrow,
		LeftArrow,
		LeftShift,
		LeftControl
	}

	public static class Input
	{
		internal static HashSet<KeyCode> held = new HashSet<KeyCode> ();
		static HashSet<KeyCode> down = new HashSet<KeyCode> (), up = new HashSet<KeyCode> ();

		public static bool GetKey (KeyCode key)
		{
			return held.Contains (key);
		}

		public static bool GetKeyDown (KeyCode key)
		{
			return down.Contains (key);
		}

		public static bool GetKeyUp (KeyCode key)
		{
			return up.Contains (key);
		}

		/// <summary>Host side: the key goes down, seen by GetKeyDown in the next frame.</summary>
		public static void Press (KeyCode key)
		{
			held.Add (key);
			down.Add (key);
		}

		/// <summary>Host side: the key comes up, seen by GetKeyUp in the next frame.</summary>
		public static void Release (KeyCode key)
		{
			held.Remove (key);
			up.Add (key);
		}

		internal static void EndFrame ()
		{
			down.Clear ();
			up.Clear ();
		}
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> prefs;

		static string FilePath { get { return Path.Combine (Application.persistentDataPath, "PlayerPrefs.json"); } }

		static Dictionary<string, string> Prefs {
			get { return prefs ??= File.Exists (FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>> (File.ReadAllText (FilePath)) : new Dictionary<string, string> (); }
		}

		public static int GetInt (string key, int defaultValue = 0)
		{
			return HasKey (key) ? int.Parse (Prefs [key]) : defaultValue;
		}

		public static void SetInt (string key, int value)
		{
			Prefs [key] = value.ToString ();
		}

		public static string GetString (string key, string defaultValue = "")
		{
			return HasKey (key) ? Prefs [key] : defaultValue;
		}

		public static void SetString (string key, string value)
		{
			Prefs [key] = value;
		}

		public static bool HasKey (string key)
		{
			return Prefs.ContainsKey (key);
		}

		public static void Save ()
		{
			Directory.CreateDirectory (Application.persistentDataPath);
			File.WriteAllText (FilePath, JsonSerializer.Serialize (Prefs));
		}
	}

	public static class Resources
	{
		/// <summary>Reads Resources/path.json into the asset's public fields; null when there is none.</summary>
		public static T Load<T> (string path) where T : Object
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".json");
			return File.Exists (file) ? JsonSerializer.Deserialize<T> (File.ReadAllText (file), new JsonSerializerOptions { IncludeFields = true }) : null;
		}

		/// <summary>A loaded asset is a plain object here: nothing else holds it.</summary>
		public static void UnloadAsset (Object assetToUnload)
		{
		}
	}
}
