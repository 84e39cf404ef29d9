/*
 * MonoBehaviour with an empty public constructor and no other members.
 */
using UnityEngine;

public class MeshUtility : MonoBehaviour
{
	public MeshUtility () {}
}
