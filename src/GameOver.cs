using UnityEngine;

public class GameOver : MonoBehaviour
{
	public static string gameOverCause;
}
