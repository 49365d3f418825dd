/*
 * Tracks whether the player is inside a trigger collider. An object counts as the player only when
 * it has both the Player tag and the layer named Player. OnPlayerEnter fires on each such entry.
 * The flag is cleared on exit, on disable, and whenever Enable toggles the detector collider.
 */
using System;
using UnityEngine;

public class EnemyPlayerDetector : MonoBehaviour
{
    public Action OnPlayerEnter;

    public bool isPlayerInside;
	public Collider colliderDetector;

	private void OnTriggerEnter(Collider other)
	{
        bool colliderPlayer = other.CompareTag("Player");
        bool layerPlayer = string.Equals(LayerMask.LayerToName(other.gameObject.layer), "Player");

		if (colliderPlayer && layerPlayer)
		{
			OnPlayerEnter?.Invoke();
            isPlayerInside = true;
		}
	}

    private void OnTriggerExit(Collider other)
    {
        bool colliderPlayer = other.CompareTag("Player");
        bool layerPlayer = string.Equals(LayerMask.LayerToName(other.gameObject.layer), "Player");

        if (colliderPlayer && layerPlayer)
        {
            isPlayerInside = false;
        }
    }

    private void OnDisable()
    {
        isPlayerInside = false;
    }

    public void Enable(bool b) {
		isPlayerInside = false;
		colliderDetector.enabled = b;
	}
}
