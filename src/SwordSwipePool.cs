/*
 * Recycles a fixed set of child RawImages as swipe trails. DoSwipe acts only in combat: it takes
 * an image through GetFree, lays it over the swipe and starts AnimateSwipe on it. The completion
 * callback FreeImage then hides the image and moves it from used back to free.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class SwordSwipePool : MonoBehaviour {

    /// <summary>
    /// Alpha for each animation step: AnimateSwipe fades in from 0 through 0.2 to full, then drops
    /// to 0.8 and 0.2 before the image is released.
    /// </summary>
    public static Color colorFrame1 = new Color(1, 1, 1, 0);
    public static Color colorFrame2 = new Color(1, 1, 1, 0.2f);
    public static Color colorFrame3 = new Color(1, 1, 1, 1);
    public static Color colorFrame4 = new Color(1, 1, 1, 0.8f);
    public static Color colorFrame5 = new Color(1, 1, 1, 0.2f);

    public Canvas canvas;
    public CanvasScaler canvasScaler;

    List<RawImage> free;
    List<RawImage> used;

    GameController game;

	void Awake () {
        // Every child RawImage starts hidden and free, so the pool size is set here.
        RawImage[] rs = transform.GetComponentsInChildren<RawImage>();
        free = new List<RawImage>();
        used = new List<RawImage>();

        foreach (RawImage r in rs) {
            r.enabled = false;
            free.Add(r);
        }

        game = GameController.current;
	}

    public void DoSwipe(float startX, float startY, Vector2 vector) {
        if (game.state == GameStates.Combat) {
            // Vector2.Angle is unsigned (0 to 180), so the sign is flipped for rightward swipes: a
            // vector of (1, 0) gives 90, negated to -90, which turns the image clockwise.
            float angle = Vector2.Angle(Vector2.up, vector) * (vector.x > 0 ? -1 : 1);
            // Swipe length as a fraction of screen width, clamped to 0..1. Half a screen width
            // gives 0.5, so the width scale is ±0.8 (random mirror) and the height scale is 0.75.
            float scale = Mathf.Abs(vector.magnitude / Screen.width);
            scale = Mathf.Clamp01(scale);

            RawImage swipe = GetFree();
            swipe.rectTransform.position = new Vector3(startX, startY, 0);
            swipe.rectTransform.localRotation = Quaternion.identity;
            swipe.rectTransform.localScale = new Vector3((0.6f + 0.4f * scale) * (Random.value < 0.5f ? -1 : 1), 0.5f + scale * 0.5f, 1);
            swipe.rectTransform.localRotation = Quaternion.AngleAxis(angle, Vector3.forward);

            // Started on the image itself, so StopAllCoroutines on that image in FreeImage or
            // GetFree cancels this animation.
            swipe.StartCoroutine(AnimateSwipe(swipe, canvas, FreeImage));
        }
    }

    /// <summary>
    /// Seven frames in all, with full alpha held for three of them.
    /// </summary>
    public static IEnumerator AnimateSwipe(RawImage swipe, Canvas canvas, System.Action<RawImage> complete = null) {
        swipe.enabled = true;

        swipe.color = colorFrame1;
        yield return null;

        swipe.color = colorFrame2;
        yield return null;

        swipe.color = colorFrame3;
        yield return null;
    
        yield return null;
        yield return null;

        swipe.color = colorFrame4;
        yield return null;

        swipe.color = colorFrame5;
        yield return null;

        if (complete != null) {
            complete(swipe);
        }
    }

    private void FreeImage(RawImage image) {
        image.StopAllCoroutines();
        image.color = colorFrame3;
        image.enabled = false;
        used.Remove(image);
        free.Add(image);
    }

    private RawImage GetFree() {
        int index = -1;
        RawImage swipe;
        if (free.Count == 0) {
            // No free image: the last entry of used, the most recently started swipe, is stopped
            // and reused, and it goes back to the end of used below.
            index = used.Count - 1;
            swipe = used[index];
            used.RemoveAt(index);
            swipe.StopAllCoroutines();
            swipe.enabled = false;
            swipe.enabled = true;
        } else {
            index = 0;
            swipe = free[index];
            swipe.enabled = true;
            free.RemoveAt(index);
        }
        used.Add(swipe);
        return swipe;
    }

	void Update () {
	
	}
}
