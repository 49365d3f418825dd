/*
 * Pairs a hint mark object with a PlayerDetector and passes on its player-inside flag.
 */
using UnityEngine;

public class HintPlayerDetector : MonoBehaviour
{
	public GameObject hintMark;

	public PlayerDetector playerDetector;

	public bool IsPlayerInside => playerDetector.IsPlayerInside;
}
