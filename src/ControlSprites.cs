/*
 * Picks a control-hint sprite for an action from one of two serialized maps, A or B, and falls
 * back to map A when B has no sprite for it. PuzzleInteractables is a plain serialized record that
 * links an id and a commentary id to an interactable.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlSpriteConfig
{
	public ActionSpriteMap A;

	public ActionSpriteMap B;

	/// <summary>
	/// Any config other than A selects map B. If the chosen map has no sprite for the action, map
	/// A's sprite is returned, so A acts as the default set.
	/// </summary>
	public Sprite GetSprite(HintableMarks.Config config, HintableMarks.Actions action)
	{
		ActionSpriteMap actionSpriteMap;
		if (config == HintableMarks.Config.A)
		{
			actionSpriteMap = A;
		}
		else
		{
			actionSpriteMap = B;
		}
		if (actionSpriteMap == null)
		{
			return null;
		}
		Sprite sprite = actionSpriteMap.GetActionSprite(action);
		if (sprite == null)
		{
			sprite = A.GetActionSprite(action);
		}
		return sprite;
	}
}
[Serializable]
public class ActionSpriteMap
{
	public Sprite MainActionButton;

	public Sprite CancelButton;

	public Sprite MoveCursor;

	public Sprite Examinate;

	public Sprite Rotate;

	public Sprite MenuTopLeft;

	public Sprite MenuTopRight;

	public Sprite GetActionSprite(HintableMarks.Actions action)
	{
		switch (action)
		{
		case HintableMarks.Actions.MainActionButton:
			return MainActionButton;
		case HintableMarks.Actions.CancelButton:
			return CancelButton;
		case HintableMarks.Actions.MoveCursor:
			return MoveCursor;
		case HintableMarks.Actions.Examinate:
			return Examinate;
		case HintableMarks.Actions.Rotate:
			return Rotate;
		case HintableMarks.Actions.MenuTopLeft:
			return MenuTopLeft;
		case HintableMarks.Actions.MenuTopRight:
			return MenuTopRight;
		default:
			// Actions not listed here give null, which GetSprite treats as a missing sprite.
			return null;
		}
	}
}
[Serializable]
public class PuzzleInteractables
{
	public string InteractableId;

	public string commentaryId;

	public PuzzleModelInteractuable InteractableBehaviour;
}
