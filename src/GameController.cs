using UnityEngine;
using System;

/// <summary>
/// Lives on a persistent object beside its InputController and AssetBundleManager, and runs the
/// current GameState.
/// </summary>
public class GameController : MonoBehaviour
{
	public const string VERSION = "1.0";

	public static GameController current;
	public static Action<SceneDescriptor> onSceneStarted;

	public InputController input;
	public AssetBundleManager assetBundles;
	public AnalyticsManager analytics = new AnalyticsManager ();
	public GameData gameData = new GameData ();
	public AudioSource audioSFX;
	public AudioSource audioCinematic;
	public AudioSource audioSourceSelf;
	public GameOver defaultGameOver;
	public Action onGameStarted;

	public bool hasStarted = false;
	public bool canLoadNewScene = false;
	public bool allowMoveStraight = true;
	public bool allowMoveTurn = true;
	public int lives;

	private GameStates currentState = GameStates.NULL;
	private GameState running;

	public Lang lang {
		get { return gameData.lang; }
		set { gameData.lang = value; }
	}

	public bool menuMode {
		get { return currentState == GameStates.Menu; }
	}

	/// <summary>
	/// Setting it destroys the running state and starts the one for the value.
	/// </summary>
	public GameStates state {
		get { return currentState; }
		set {
			if (running != null) {
				running.Destroy ();
			}
			currentState = value;
			running = CreateState (value);
			running.init (gameObject, input, GameObject.Find ("Main Camera"), audioSourceSelf, this);
			running.Initialize ();
		}
	}

	void Awake ()
	{
		current = this;
		DontDestroyOnLoad (gameObject);
		input = GetComponent<InputController> ();
		assetBundles = GetComponent<AssetBundleManager> ();
	}

	void Update ()
	{
		if (running != null) {
			running.Update ();
		}
	}

	GameState CreateState (GameStates s)
	{
		switch (s) {
		case GameStates.Instructions:
			return ScriptableObject.CreateInstance<Instructions> ();
		case GameStates.Menu:
			return ScriptableObject.CreateInstance<Menu> ();
		case GameStates.NULL:
			return ScriptableObject.CreateInstance<NULL> ();
		case GameStates.Combat:
			return ScriptableObject.CreateInstance<Combat> ();
		default:
			return ScriptableObject.CreateInstance<GameState> ();
		}
	}

	public void DoStart ()
	{
		gameData.ReadPlayerPrefs ();
		setupBlakeAudio ();
	}

	/// <summary>
	/// The hero's steps start on the scene's floor.
	/// </summary>
	public void setupBlakeAudio ()
	{
		Hero.current.GetComponent<StepsPlayer> ().floorType = SceneConfig.current.defaultFloorType;
	}

	public void setupHeroAtSpawn ()
	{
		Hero.current.transform.position = SceneConfig.current.transform.position;
		Hero.current.transform.rotation = SceneConfig.current.transform.rotation;
	}

	/// <summary>
	/// The hero stops and may neither walk nor turn; stopInput also switches the input off.
	/// </summary>
	public void StopControl (bool stopInput)
	{
		if (Hero.current != null) {
			Hero.current.GetComponent<Rigidbody> ().velocity = Vector3.zero;
		}
		allowMoveStraight = false;
		allowMoveTurn = false;
		if (stopInput) {
			input.enabled = false;
		}
	}

	public void ResetControls ()
	{
		allowMoveStraight = true;
		allowMoveTurn = true;
	}

	/// <summary>
	/// The lives are the bought ones; save also writes the stats.
	/// </summary>
	public void UpdateLifeCounter (bool save)
	{
		lives = gameData.stats.boughtLives;
		if (save) {
			gameData.WriteFULLStats ();
		}
	}

	/// <summary>
	/// Goes through the loading scene to the scene of that build index, once per scene start.
	/// </summary>
	public void LoadScene (int index)
	{
		if (!canLoadNewScene)
			return;
		canLoadNewScene = false;
		SceneLoaderAsync.nextSceneIndex = index;
		SceneLoaderAsync.sayLoading = SceneConfig.current.sayLoading;
		Application.LoadLevel ("Loading");
	}

	public void CleanForLoading ()
	{
		state = GameStates.NULL;
		audioSFX.Stop ();
		audioCinematic.Stop ();
	}
}
