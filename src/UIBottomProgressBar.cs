/*
 * Shows progress by scaling the bar's x from 0 to 1, starting empty. Progress clamps its input,
 * and Hide collapses the bar.
 */
using UnityEngine;

public class UIBottomProgressBar : MonoBehaviour
{
	public RectTransform barRectTransform;

	Vector3 scale = new Vector3 (0, 1, 1);


	void Awake()
	{
		barRectTransform.localScale = scale;
	}


	public void Hide()
	{
		barRectTransform.localScale = new Vector3 (0, 1, 1);
	}

	public void Progress(float progress01 = 0)
	{
		scale.x =
			progress01 < 0 ?
				0 :
				progress01 > 1 ?
					1 :
					progress01;

		barRectTransform.localScale = scale;
	}
}
