using UnityEngine;

public class CinematicTrigger : MonoBehaviour
{
}
