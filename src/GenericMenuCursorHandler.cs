/*
 * Drives the menu's fake cursor from the mouse, left stick and D-pad. OnUserActionEvent records
 * stick and D-pad input from UserInputManager, and Update passes it to UpdateCursorPosition, which
 * either moves the cursor freely or steps between INavItem options. InitialSetup registers the
 * handler with GameplayMenuFakeCursor and subscribes to input actions. Start stores the static
 * instance used by DisableInputs and opens the cursor.
 */
using Rewired;
using UnityEngine;

public class GenericMenuCursorHandler : MonoBehaviour, ICursorHandler
{
	public bool disableInputs;

	private Player player;

	private int playerId;

	public Vector2 lastDPADInput;

	public Vector2 DPADInput;

	public Vector3 LastMousePos;

	public Vector3 LastAnalogMovement;

	public Vector3 lastCursorPosition;

	public INavItem currentOption;

	public GameplayMenuFakeCursor Cursor;

	/// <summary>
	/// Set in Start and cleared in OnDestroy, so DisableInputs only works after Start has run.
	/// </summary>
	private static GenericMenuCursorHandler instance;

	private void OnDestroy()
	{
		instance = null;
		Cursor = null;
		currentOption = null;
		player = null;
	}

	public static void DisableInputs()
	{
		instance.disableInputs = true;
	}

	public void PlaceCursorInCurrentOption()
	{
		if (currentOption != null)
		{
			Vector3 position = currentOption.GetTransform().position;
			Cursor.SetPosition(position, false);
		}
	}

	/// <summary>
	/// Horizontal input wins over vertical, so a diagonal press moves left or right. A move that
	/// returns null keeps the current option. Saving lastDPADInput at the end makes
	/// UpdateCursorPosition skip the same press on later frames.
	/// </summary>
	public void DigitalMovement(bool shouldScroll = true)
	{
		Vector2 dPADInput = DPADInput;
		if (dPADInput.sqrMagnitude > 0f)
		{
			INavItem navItem = null;
			if (dPADInput.x > 0f)
			{
				navItem = currentOption.Move(NavMovement.Right);
			}
			else if (dPADInput.x < 0f)
			{
				navItem = currentOption.Move(NavMovement.Left);
			}
			else if (dPADInput.y > 0f)
			{
				navItem = currentOption.Move(NavMovement.Up);
			}
			else if (dPADInput.y < 0f)
			{
				navItem = currentOption.Move(NavMovement.Down);
			}
			if (navItem != null)
			{
				currentOption = navItem;
			}
		}
		if (currentOption != null)
		{
			PlaceCursorInCurrentOption();
		}
		lastDPADInput = DPADInput;
	}

	/// <summary>
	/// The order of priority is stick, then mouse, then a D-pad change, so an active stick
	/// overrides mouse motion in the same frame. Each branch sets MouseOff to record whether the
	/// mouse or the pad is in control.
	/// </summary>
	public Vector3 UpdateCursorPosition()
	{
		if (!UserInputManager.InputEnabled)
		{
			return LastMousePos;
		}
		bool mouseMoved = false;
		if (LastMousePos != Input.mousePosition)
		{
			mouseMoved = true;
		}
		bool analogMoved = false;
		if (LastAnalogMovement.sqrMagnitude != 0f)
		{
			analogMoved = true;
		}
		bool dpadChanged = false;
		if (lastDPADInput != DPADInput)
		{
			dpadChanged = true;
		}
		if (analogMoved)
		{
			if (LastAnalogMovement.sqrMagnitude != 0f)
			{
				Cursor.MouseOff = true;
			}
			Cursor.UpdatePosition(LastAnalogMovement);
			return Cursor.MousePosition;
		}
		if (mouseMoved)
		{
			Cursor.MouseOff = false;
			Cursor.SetPosition(Input.mousePosition, true);
			LastMousePos = Input.mousePosition;
			return Input.mousePosition;
		}
		if (dpadChanged)
		{
			if (DPADInput.sqrMagnitude != 0f)
			{
				Cursor.MouseOff = true;
			}
			DigitalMovement();
			return Cursor.MousePosition;
		}
		return Cursor.MousePosition;
	}

	public void InitialSetup()
	{
		GameplayMenuFakeCursor.CursorHandler = this;
		UserInputManager.ListenToActions(OnUserActionEvent);
	}

	private void Start()
	{
		instance = this;
		player = ReInput.players.GetPlayer(playerId);
		Cursor.Open();
		Cursor.InitialSetup(null);
	}

	public void OnUserActionEvent(UserInputManager.UserAction action, object payload)
	{
		if (disableInputs)
		{
			return;
		}
		if (action == UserInputManager.UserAction.LeftAxisMove)
		{
			Vector2 vector = (Vector2)payload;
			// A stick deflection with squared length at or below 0.02, about 0.14 in length,
			// counts as at rest.
			if ((double)vector.sqrMagnitude > 0.02)
			{
				LastAnalogMovement = new Vector3(vector.x, vector.y, 0f);
			}
			else
			{
				LastAnalogMovement = new Vector3(0f, 0f, 0f);
			}
		}
		if (action == UserInputManager.UserAction.DPADMove)
		{
			lastDPADInput = DPADInput;
			// Normalizing keeps only the direction, and DigitalMovement reads just the signs of x
			// and y.
			DPADInput = ((Vector2)payload).normalized;
		}
		if (action == UserInputManager.UserAction.ActionateHintable)
		{
			// Calling down and then up simulates a full click on whatever the cursor is over.
			Cursor.OnMouseClickLeftDown();
			Cursor.OnMouseClickLeftUp();
		}
	}

	private void Update()
	{
		if (!disableInputs)
		{
			UpdateCursorPosition();
		}
	}

	public void SetNavOption(INavItem navItem)
	{
		currentOption = navItem;
	}

	public void PlaceCursorOnSelectedOption()
	{
		PlaceCursorInCurrentOption();
	}
}
