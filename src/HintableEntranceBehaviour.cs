/*
 * Placeholder component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class HintableEntranceBehaviour : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
