// Stand-in for the Unity player loop: the host's side of the engine stand-in, not Unity API.
// The host program or a test registers scene builders, presses keys (Input.Press), clicks GUI
// buttons and steps frames; each frame runs the engine's phases in Unity's order.
using System.Collections;

namespace UnityEngine
{
	public static class Player
	{
		/// <summary>The fixed length of a frame, in seconds.</summary>
		public static float frameTime = 1 / 60f;
		public static int frame;
		/// <summary>The scene builders, by build index or by name, that Application.LoadLevel runs.</summary>
		public static Dictionary<object, Action> scenes = new Dictionary<object, Action> ();
		public static object loadedLevel;
		/// <summary>Every line written through Debug.</summary>
		public static List<string> log = new List<string> ();
		/// <summary>What the GUI drew in the last frame: button texts and labels.</summary>
		public static List<string> screen = new List<string> ();
		internal static List<GameObject> objects = new List<GameObject> ();
		internal static List<Coroutine> routines = new List<Coroutine> ();
		internal static List<Object> doomed = new List<Object> ();
		static List<Action> later = new List<Action> ();
		static List<string> clicks = new List<string> ();
		static string savedData;
		static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)> ();

		public static void Step (int frames = 1)
		{
			while (frames-- > 0)
				Frame ();
		}

		/// <summary>The next GUI button drawn with this text returns true.</summary>
		public static void Click (string button)
		{
			clicks.Add (button);
		}

		/// <summary>Destroys every object and puts the engine back as at its start.</summary>
		public static void Reset ()
		{
			foreach (GameObject o in objects.ToArray ())
				Kill (o);
			routines.Clear ();
			doomed.Clear ();
			later.Clear ();
			clicks.Clear ();
			touching.Clear ();
			scenes.Clear ();
			log.Clear ();
			screen.Clear ();
			frame = 0;
			frameTime = 1 / 60f;
			Screen.dpi = 0;
			AudioSettings.outputSampleRate = 48000;
			Time.time = Time.deltaTime = Time.realtimeSinceStartup = 0;
			loadedLevel = null;
			Input.EndFrame ();
			Input.held.Clear ();
			Application.platform = RuntimePlatform.Android;
			if (savedData != null)
				Directory.Delete (savedData, true);
			Application.persistentDataPath = savedData = Directory.CreateTempSubdirectory ("player").FullName;
			PlayerPrefs.prefs = null;
			Prime31.GoogleIAB.paid = false;
			Prime31.EtceteraAndroid.scheduled.Clear ();
		}

		internal static bool Button (string text)
		{
			screen.Add (text);
			return clicks.Remove (text);
		}

		/// <summary>Runs the action at the start of the next frame, as a device's callback would come.</summary>
		internal static void NextFrame (Action action)
		{
			later.Add (action);
		}

		internal static void Load (object level)
		{
			foreach (GameObject o in objects.ToArray ())
				if (!o.persistent)
					Kill (o);
			loadedLevel = level;
			Debug.Log ("[Application] LoadLevel " + level);
			if (scenes.TryGetValue (level, out Action build))
				build ();
		}

		internal static void Kill (Object o)
		{
			if (o.destroyed)
				return;
			if (o is GameObject go) {
				foreach (Component c in go.components.ToArray ())
					Kill (c);
				objects.Remove (go);
			} else if (o is Component c) {
				if (c.gameObject.activeSelf)
					c.Sleep ();
				if (c is Behaviour b && b.awake)
					c.Call ("OnDestroy");
				c.gameObject.components.Remove (c);
			}
			o.destroyed = true;
		}

		static List<T> Live<T> ()
		{
			return objects.Where (o => o.activeSelf).SelectMany (o => o.components).OfType<T> ().ToList ();
		}

		/// <summary>Acts on each awake, enabled script that the condition lets through.</summary>
		static void Each (Func<MonoBehaviour, bool> when, Action<MonoBehaviour> act)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour> ())
				if (b.awake && b.enabled && !b.destroyed && when (b))
					act (b);
		}

		static void Frame ()
		{
			frame++;
			Time.deltaTime = frameTime;
			Time.time += frameTime;
			Time.realtimeSinceStartup += frameTime;
			Action[] due = later.ToArray ();
			later.Clear ();
			foreach (Action a in due) {
				try {
					a ();
				} catch (Exception e) {
					Debug.LogError (e);
				}
			}
			Each (b => !b.started, b => {
				b.started = true;
				if (b.Call ("Start") is IEnumerator routine)
					b.StartCoroutine (routine);
			});
			Each (b => b.started, b => b.Call ("Update"));
			Physics ();
			foreach (Coroutine c in routines.ToArray ())
				if (!c.done && !c.endOfFrame && c.frame < frame && !c.owner.destroyed && c.ready ())
					c.Resume ();
			screen.Clear ();
			Each (b => b.started, b => b.Call ("OnGUI"));
			foreach (Coroutine c in routines.Where (c => c.endOfFrame).ToArray ())
				if (!c.done && !c.owner.destroyed)
					c.Resume ();
			Input.EndFrame ();
			foreach (Object o in doomed.ToArray ())
				Kill (o);
			doomed.Clear ();
			routines.RemoveAll (c => c.done || c.owner.destroyed);
		}

		/// <summary>Moves the bodies, then sends trigger messages for boxes that overlap a trigger.</summary>
		static void Physics ()
		{
			foreach (Rigidbody r in Live<Rigidbody> ())
				r.transform.position += r.velocity * Time.deltaTime;
			List<BoxCollider> boxes = Live<BoxCollider> ();
			HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)> ();
			foreach (BoxCollider trigger in boxes.Where (b => b.isTrigger))
				foreach (BoxCollider other in boxes)
					if (other.gameObject != trigger.gameObject && other.GetComponent<Rigidbody> () != null && trigger.Overlaps (other))
						now.Add ((trigger, other));
			foreach (var pair in now)
				Touch (pair, touching.Contains (pair) ? "OnTriggerStay" : "OnTriggerEnter");
			foreach (var pair in touching.Where (p => !now.Contains (p)))
				Touch (pair, "OnTriggerExit");
			touching = now;
		}

		static void Touch ((BoxCollider trigger, BoxCollider other) pair, string message)
		{
			pair.trigger.gameObject.SendMessage (message, pair.other, SendMessageOptions.DontRequireReceiver);
			pair.other.gameObject.SendMessage (message, pair.trigger, SendMessageOptions.DontRequireReceiver);
		}
	}
}
