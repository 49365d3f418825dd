/*
 * Puzzle valve that toggles between horizontal and vertical when clicked, plays the matching turn
 * animation and reports its id to the callback given in SetupButton. A controller can call
 * OnDesiredPosition to check whether the valve matches its target.
 */
using UnityEngine;

public class GasPipelineValve : PuzzleModelInteractuable
{
	public enum ValvePosition
	{
		Horizontal,
		Vertical
	}

	[Tooltip("The current position")]
	public ValvePosition valvePosition;

	[Tooltip("The position needed to complete the puzzle")]
	public ValvePosition desiredPosition;

	private int m_id = -1;

	private System.Action<int> OnValvePressed;

	public Animator m_anim;

	private bool m_locked;

	[Tooltip("If true wont be counted when pipe controller checks correct position")]
	public bool decoyValve;

	public void SetupButton(int id, System.Action<int> ValvePressed, ValvePosition position)
	{
		m_id = id;
		OnValvePressed = ValvePressed;
		valvePosition = position;
		// Normalized time 1 jumps to the animation's last frame, so the valve shows its starting
		// position without a visible turn.
		PlayAnim(position, forceLastFrame: true);
	}

	private void PlayAnim(ValvePosition position, bool forceLastFrame)
	{
		float normalizedTime = 0f;
		if (forceLastFrame)
		{
			normalizedTime = 1f;
		}
		if (position == ValvePosition.Horizontal)
		{
			m_anim.Play("GasValveHorizontal", 0, normalizedTime);
		}
		else
		{
			m_anim.Play("GasValveVertical", 0, normalizedTime);
		}
	}

	public void TurnValve()
	{
		if (valvePosition == ValvePosition.Horizontal)
		{
			valvePosition = ValvePosition.Vertical;
		}
		else
		{
			valvePosition = ValvePosition.Horizontal;
		}
		PlayAnim(valvePosition, forceLastFrame: false);
		Debug.Log("valve on desired position: " + OnDesiredPosition());
	}

	public bool OnDesiredPosition()
	{
		// Decoy valves always report a match, so they never stop the puzzle from completing.
		if (decoyValve)
		{
			return true;
		}
		if (valvePosition == desiredPosition)
		{
			return true;
		}
		return false;
	}

	public void Unlock()
	{
		m_locked = false;
	}

	public void Lock()
	{
		m_locked = true;
	}

	public override void MouseUpAsButton()
	{
		if (m_locked)
		{
			return;
		}
		// The lock and the one-second Invoke of Unlock ignore further clicks until the turn
		// animation has had a second to play.
		m_locked = true;
		Invoke("Unlock", 1f);
		TurnValve();
		if (OnValvePressed != null)
		{
			OnValvePressed(m_id);
		}
	}
}
