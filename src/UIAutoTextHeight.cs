using UnityEngine;
using UnityEngine.UI;


// Use in conjunction with a LayoutGroup so that the Text elements expands according to its content height
// otherwise clipped text will occur.
[RequireComponent(typeof(LayoutElement))]
[RequireComponent(typeof(Text))]
public class UIAutoTextHeight : MonoBehaviour
{
    private Text text;
    private LayoutElement layoutElement;

    private void Start()
    {
        text = GetComponent<Text>();
        layoutElement = GetComponent<LayoutElement>();
    }

    private void Update()
    {
        // Runs every frame so the height tracks text changes. Setting minHeight stops the layout
        // group from shrinking it.
        layoutElement.preferredHeight = layoutElement.minHeight = text.preferredHeight;
    }
}
