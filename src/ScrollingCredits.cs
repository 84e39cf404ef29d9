/*
 * Scrolls a vertical layout upward each frame from the coroutine Start, lowering the cinematic
 * music to 0.1 once eight seconds have passed while no menu is open. After that, each tap toggles
 * between muted effects with the saved music volume and unmuted effects with lowered music.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ScrollingCredits : MonoBehaviour
{
	public static ScrollingCredits current;

	public float speed = 1;
	public bool done;

	private GameController game;
	private Rect screenRect;

	/// <summary>
	/// Scrolls up until the bottom of the layout passes half the scaled screen height. It then
	/// restores the music volume, unmutes the effects and saves that the credits were read.
	/// </summary>
	IEnumerator Start()
	{

		game = GameController.current;

		var saveVolume = game.audioCinematic.volume;
		var loweredBGMVolume = 0.1f;
		var lowerBGMDelay = 8.0f;
		current = this;

		screenRect = new Rect (0, 0, Screen.width, Screen.height);
		VerticalLayoutGroup vlayout = GetComponent<VerticalLayoutGroup> ();
		RectTransform rT = vlayout.GetComponent<RectTransform> ();
		Vector3 currentGlobalPosition = rT.position;
		RectTransform rTParent = rT.parent.GetComponent<RectTransform> ();
		// Scrolling starts from a world y of 0.
		currentGlobalPosition.y = 0;
		rT.position = currentGlobalPosition;

		bool isScrolling = true;

		bool canChangeVolumes = false;
		var now = Time.time; 
		while (isScrolling) {

			if( !canChangeVolumes && !game.menuMode && Time.time > now + lowerBGMDelay ) {
				game.audioCinematic.volume = loweredBGMVolume;
				canChangeVolumes = true;	
			}

			// Taps are ignored until the music has been lowered.
			if( game.input.justDid(InputActionName.TAP ) != null && canChangeVolumes ) {
				if( !game.audioSFX.mute ) {
					game.audioSFX.mute = true;
					game.audioCinematic.volume = saveVolume;
				} else {
					game.audioSFX.mute = false;
					game.audioCinematic.volume = loweredBGMVolume;
				}
			}

			// Moves a tenth of the screen height per second, e.g. 108 units a second at 1080
			// pixels.
			rT.localPosition += Vector3.up * Time.deltaTime * (Screen.height * 0.1f);
			yield return null;

			// Half the screen height in the parent's unscaled units, e.g. 1080 / 2 * 0.5 = 270 for
			// a parent scale of 2; scrolling ends once local y minus this exceeds the layout's
			// minimum height.
			float screenHeight = Screen.height / rTParent.localScale.y * 0.5f;

			if( rT.localPosition.y - screenHeight > vlayout.minHeight ) {
				isScrolling = false;
			}
		}
		yield return null;

		Debug.LogWarning("Scrolling Credits is done.");

		game.audioCinematic.volume = saveVolume;
		game.audioSFX.mute = false;
		game.gameData.allCreditsRead = true;
		game.gameData.WritePlayerPrefs ();

		done = true;
	}
}
