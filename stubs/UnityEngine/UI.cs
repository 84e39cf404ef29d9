// Stand-in for Unity's UI components (UnityEngine.UI): plain holders of what the scripts read and
// set; a Text's preferred height is its number of lines times its font size, and a vertical
// layout's minimum height the sum of its children's LayoutElement minimum heights.
namespace UnityEngine.UI
{
	public class Graphic : MonoBehaviour
	{
		public Color color = new Color (1, 1, 1, 1);

		public RectTransform rectTransform { get { return (RectTransform)transform; } }
	}

	public class RawImage : Graphic
	{
	}

	public class Text : Graphic
	{
		public string text = "";
		public int fontSize = 14;

		public float preferredHeight { get { return text.Split ('\n').Length * fontSize; } }
	}

	public class InputField : MonoBehaviour
	{
		public string text = "";
	}

	public class LayoutElement : MonoBehaviour
	{
		public float minHeight, preferredHeight;
	}

	public class VerticalLayoutGroup : MonoBehaviour
	{
		public float minHeight {
			get { return transform.children.Select (c => c.GetComponent<LayoutElement> ()).Where (e => e != null).Sum (e => e.minHeight); }
		}
	}

	public class CanvasScaler : MonoBehaviour
	{
	}
}
