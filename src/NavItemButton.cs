/*
 * Represents one navigable grid cell. Move looks up the neighbour for a direction in its
 * NavReferences, falls back to the parent, steps over a disabled target and returns the resolved
 * result. OnMoveLeft and OnMoveRight let owners react to horizontal moves.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

public class NavItemButton : SerializedMonoBehaviour, INavItem
{
	public NavReferences navigationReferences = new NavReferences();
	
	public int gridID;
	public ButtonType buttonType;

	public Action OnMoveLeft;
	public Action OnMoveRight;

	private bool disabled = false;

	public Transform GetTransform()
	{
		return transform;
	}

	private void OnDestroy()
	{
		navigationReferences.Destroy();
		navigationReferences = null;
		OnMoveLeft = null;
		OnMoveRight = null;
	}

	public bool isDisabled { set => disabled = value; get => disabled; }

	public INavItem Move(NavMovement movement)
	{
		INavItem result = null;
		Action action = null;
		switch (movement)
		{
			case NavMovement.Up:
				result = navigationReferences.up;
				break;
			case NavMovement.Down:
				result = navigationReferences.down;
				break;
			case NavMovement.Left:
				result = navigationReferences.left;
				action = OnMoveLeft;
				break;
			case NavMovement.Right:
				result = navigationReferences.right;
				action = OnMoveRight;
				break;
			case NavMovement.Backward:
				result = navigationReferences.backward;
				break;
			case NavMovement.Forward:
				result = navigationReferences.forward;
				break;
			default:
				break;
		}

		// The left and right callbacks run whether or not a neighbour exists in that direction.
		if (action != null)
		{
			action.Invoke();
		}
		

		// With no neighbour in that direction, the parent's Move for the same direction answers
		// instead.
		if (result == null && navigationReferences.parent != null)
		{
			result = navigationReferences.parent.Move(movement)?.Resolve();
		}

		// A disabled target is skipped by moving again from it in the same direction; for
		// NavItemButton targets this repeats through a chain of disabled cells.
		if (result != null && result.isDisabled)
		{
			result = result.Move(movement)?.Resolve();
		}

		if (result == null)
		{
			return null;
		}

		return result.Resolve();
	}

	/// <summary>
	/// A cell resolves to itself.
	/// </summary>
	public INavItem Resolve()
	{
		return this;
	}

	public void SetMovement(NavReferences references)
	{
		this.navigationReferences = references;
	}

	public GameObject GetGameObject()
	{
		return gameObject;
	}

	public void EnableHighlight(bool b)
	{
	}

	public INavItem GetParent()
	{
		return navigationReferences.parent;
	}
}
