/*
 * A small state machine base in which each state is a ScriptableObject that receives its shared
 * references once through init and is then driven through Initialize, Update and Destroy.
 * Instructions plays a spoken clip and loads the next scene when the clip ends or DRAW is pressed.
 * Menu turns input attack mode on while it is active. NULL only stops control. init must run
 * before Initialize, since the subclasses read game there.
 */
using UnityEngine;

public class GameState : ScriptableObject
{
		protected GameController game;
		protected GameObject gameObject;
		protected InputController input;
		protected GameObject camera;
		protected AudioSource audioSelf;
		protected bool initd = false;

		public GameState ()
		{
		}

		public void init (GameObject gameObject, InputController input, GameObject camera, AudioSource audioSelf, GameController game)
		{
				// Only the first call takes effect; later calls keep the original references.
				if (initd)
						return;
				this.gameObject = gameObject;
				this.input = input;
				this.camera = camera;
				this.audioSelf = audioSelf;
				this.game = game;
				initd = true;
		}

		public virtual void Initialize ()
		{
		}

		public virtual void Update ()
		{
		}

		public virtual void Destroy ()
		{
				Debug.Log ("state destroy");
		}
}


public class Instructions : GameState
{
		Sound s;
		float duration = 0;
		float startTime = 0f;
	
		public Instructions () : base ()
		{
		}

		public override void Initialize ()
		{
				base.Initialize ();
				game.StopControl (false);
				game.input.SetupMetaControls ();
				game.input.NoAxes ();
				s = AudioManager.instance.getSoundByName ("ABL_instructions");
				duration = s.audioClip.length;
				s.playOneShot (game.audioSFX, -1);
				startTime = Time.time;
				Debug.Log ("INSTRUCTIONS");
		}

		public override void Update ()
		{
				// Time.time is scene time, so a 12 s clip started at t=3 moves on once Time.time
				// passes 15.
				if (Time.time - startTime > duration) {
						Next ();
						return;
				}
				if (input.justDid (InputActionName.DRAW) != null) {
						Next ();
						return;
				}
		}

		void Next ()
		{
				game.audioSFX.Stop ();
				game.LoadScene (SceneConfig.current.nextSceneIndex);
		}

		public override void Destroy ()
		{
				game.audioSFX.Stop ();
		}
		
}

public class Menu : GameState
{
	
	public Menu() : base()
	{
		
	}
	
	public override void Initialize()
	{
		game.StopControl(false);
		game.input.attackMode = true;
		game.input.SetupMetaControls ();
	}

	public override void Destroy ()
	{
		game.input.attackMode = false;
	}
	
}



public class NULL : GameState
{
	
	public NULL() : base()
	{
		
	}
	
	public override void Initialize()
	{
		game.StopControl (true);
	}
}
