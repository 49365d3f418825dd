/*
 * Clickable padlock that forwards hover and click events on its mesh collider to the padlockOver
 * and padlockPressed callbacks. Disabling the collider stops mouse events from reaching it.
 */
using System;
using UnityEngine;

public class HintableBathroomPuzzleKnob : MonoBehaviour
{
	private MeshCollider m_meshCollider;

	public Action padlockPressed;

	public Action<bool> padlockOver;

	private void Awake()
	{
		m_meshCollider = GetComponent<MeshCollider>();
	}

	public void EnablePadlock()
	{
		m_meshCollider.enabled = true;
	}

	public void DisablePadlock()
	{
		m_meshCollider.enabled = false;
	}

	private void OnMouseEnter()
	{
		padlockOver?.Invoke(obj: true);
	}

	private void OnMouseExit()
	{
		padlockOver?.Invoke(obj: false);
	}

	private void OnMouseUpAsButton()
	{
		padlockPressed?.Invoke();
	}
}
