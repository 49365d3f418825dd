/*
 * Placeholder component whose Start and Update methods do nothing.
 */
using UnityEngine;

public class HintableDoorBehaviour : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}
