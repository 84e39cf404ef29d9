using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TutorialMovement : MonoBehaviour
{
    // pour repérer les sections facilement dans Unity
    public string section1 = "Partie 1 : deplacement avant/arriere";
    // la distance que le héros doit parcourir pour passer à la section 2
    public float walkDistance = 10;
    public string section2 = "Partie 2 : tourner sur soi";
    // l'angle de rotation que le heros doit effectuer pour passer à la section 3
    public float turnAngle = 90f;
    public string section3 = "Partie 3 : demander des indications a louise";

    public CheckPoint partie1Start;

    public DialogueSequence dialogue1;
    public DialogueSequence instructions1;
    public DialogueSequence felicitations1;
    public DialogueSequence instructions2;
    public DialogueSequence felicitations2;
    public DialogueSequence instructions3;
    public DialogueSequence felicitations3;

    public CheckPoint tutoFini;

    protected GameController game;
    protected IEnumerator tutorialSequence;

    /// <summary>
    /// partie1Start must be set, or this throws.
    /// </summary>
    void Start()
    {
        // en fait suffit de RegisterGameObject pour activer le checkpoint
        partie1Start.RegisterGameObject(this.gameObject);
    }

    void OnCheckPointValidation(CheckPoint c)
    {
        if (partie1Start == c)
        {
            // game is taken here, so the sequence runs only after the start checkpoint.
            game = GameController.current;
            // lancement du tutorial à partir du checkpoint
            StartCoroutine(tutorialSequence = TutorialSequence());
        }
    }

    void Done()
    {
        // la fin du tuto valide le checkpoint de fin
        if (tutoFini != null)
        {
            tutoFini.OnCheckPointDone();
        }
    }

    /// <summary>
    /// Three steps: walk walkDistance, turn turnAngle, then tap. Each step waits for its dialogue,
    /// unlocks one kind of input and ends with congratulations. tutoFini is validated at the very
    /// end.
    /// </summary>
    IEnumerator TutorialSequence()
    {
        game.input.SetupBlakeControls();
		// interdire a l'utilisateur de controller Blake
		game.allowMoveStraight = false;
		game.allowMoveTurn = false;

		// phrase de louise qui pose la situation jusqu'a ce que la phrase se termine
		dialogue1.StartDialogue();
		while (!dialogue1.isDone)
			yield return null;

		// phrase qui guide le joueur dans la partie1
		instructions1.StartDialogue();
		// Movement is unlocked once instructions1 has played at least once. The instructions keep
		// going until StopDialogue.
		while (instructions1.playCountNoPostDelay == 0)
			yield return null;

		// permettre au joueur d'avancer/reculer
		game.allowMoveStraight = true;

		Hero hero = Hero.current;
		Vector3 heroStartPosition = hero.transform.position;
		// Straight-line distance from the start point, so walking back and forth does not count.
		while (Vector3.Distance(hero.transform.position, heroStartPosition) < walkDistance)
		{
			// attendre que le joueur ait parcouru la distance necessaire
			yield return null;
		}

		// stopper instructions dialogue de la partie 1
		instructions1.StopDialogue();

		// felicitations de la partie 1
		felicitations1.StartDialogue();
		while (!felicitations1.isDone)
			yield return null;

		// phrase qui guide le joueur dans la partie 2
		instructions2.StartDialogue();
		while (instructions2.playCountNoPostDelay == 0)
			yield return null;

		// permettre au joueur de tourner
		game.allowMoveTurn = true;

		float startYAngle = hero.transform.eulerAngles.y;
		// Measured from where the current turn began, since releasing both turn inputs resets the
		// start angle. E.g. two separate 60 degree turns never reach 90.
		while (Mathf.Abs(Mathf.DeltaAngle(hero.transform.eulerAngles.y, startYAngle)) < turnAngle)
		{
			if ((game.input.isDoing(InputActionName.TURN_LEFT) == null) && (game.input.isDoing(InputActionName.TURN_RIGHT) == null))
				startYAngle = hero.transform.eulerAngles.y;
			// attendre que le joueur ait tourne de l'angle necessaire
			yield return null;
		}

		// stopper le guidage du joueur concernant partie 2
		instructions2.StopDialogue();

		// felicitations de la partie 2
		felicitations2.StartDialogue();
		while (!felicitations2.isDone)
			yield return null;

		instructions3.StartDialogue();
		while (instructions3.playCountNoPostDelay == 0)
			yield return null;

		bool doneRequest = false;
		while (!doneRequest) {
			// Yields before checking, so the tap is looked for from the next frame on.
			yield return null;
			if (game.input.hasDone(InputActionName.TAP) != null)
				doneRequest = true;
		}

		instructions3.StopDialogue();

		// felicitations de la partie 3
		felicitations3.StartDialogue();
		while (!felicitations3.isDone)
			yield return null;

		Done();
    }
}
