/*
 * Trigger volume that tracks whether the player is inside. Entering and leaving notify the
 * collider's PlayerFlowTriggerCollider and raise the matching events.
 */
using System;
using UnityEngine;

public class PlayerDetector : MonoBehaviour
{
	public Action OnPlayerEnterEvent;

	public Action OnPlayerExitEvent;

	private Collider playerCollider;

	private bool m_isPlayerInside;

	public bool IsPlayerInside => m_isPlayerInside;

	private void OnTriggerEnter(Collider other)
	{
		m_isPlayerInside = true;
		// The collider is stored so that exit and OnDisable can notify the same object.
		playerCollider = other;
		playerCollider.transform.GetComponent<PlayerFlowTriggerCollider>().EnterToCollider(this);
		OnPlayerEnterEvent?.Invoke();
	}

	private void OnTriggerExit(Collider other)
	{
		m_isPlayerInside = false;
		playerCollider.transform.GetComponent<PlayerFlowTriggerCollider>().ExitFromCollider(this);
		playerCollider = null;
		OnPlayerExitEvent?.Invoke();
	}

	/// <summary>
	/// Disabling the detector while the player is inside runs the exit steps, so listeners are not
	/// left believing the player is still inside.
	/// </summary>
	private void OnDisable()
	{
		if (playerCollider != null)
		{
			m_isPlayerInside = false;
			playerCollider.GetComponent<PlayerFlowTriggerCollider>().ExitFromCollider(this);
			playerCollider = null;
			OnPlayerExitEvent?.Invoke();
		}
	}

	public void SetEnabled(bool flowPayloadTriggerOn)
	{
		GetComponent<Collider>().enabled = flowPayloadTriggerOn;
	}

	/// <summary>
	/// Only clears the flag and raises the exit event; the stored collider stays set. Exceptions
	/// thrown by listeners are logged.
	/// </summary>
	public void ForcePlayerExitFromCollider()
	{
		m_isPlayerInside = false;
		try
		{
			OnPlayerExitEvent?.Invoke();
		}
		catch (Exception message)
		{
			Debug.LogError(message);
		}
	}
}
