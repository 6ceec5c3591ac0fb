/*
 * Holds only a score, hidden from the inspector, with no behaviour of its own.
 */
using UnityEngine;

public class Stage_3 : MonoBehaviour {

	[HideInInspector]
	public float _score;
}
