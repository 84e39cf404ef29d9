// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI, GUILayout): what is drawn in a frame is
// kept in Player.screen, and a button returns true once the host has clicked its text.
namespace UnityEngine
{
	public static class GUI
	{
		public static Matrix4x4 matrix;

		public static bool Button (Rect position, string text)
		{
			return Player.Button (text);
		}

		public static void Label (Rect position, string text)
		{
			Player.screen.Add (text);
		}
	}

	public static class GUILayout
	{
		public static bool Button (string text)
		{
			return Player.Button (text);
		}
	}
}
