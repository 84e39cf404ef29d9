using UnityEngine;
using UnityEngine.UI;


/*
 * This script set a value to the Text when the application launch.
 */
public class TextLoc : MonoBehaviour
{
    public Text text;
    [TextArea(3, 10)]
    public string textFR;
    [TextArea(3, 10)]
    public string textEN;

    
    private void OnEnable()
    {
        // This runs on each enable. Any language other than FR shows textEN.
        if (GameController.current.lang == Lang.FR)
        {
            text.text = textFR;
        }
        else
        {
            text.text = textEN;
        }
    }
}
