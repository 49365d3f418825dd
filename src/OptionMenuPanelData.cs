/*
 * Serializable pairing of a menu button with its panel controller; Destroy clears both.
 */
using System;

[Serializable]
public class OptionMenuPanelData
{
	public ItemOptionMenuButtonBehaviour menuButton;

	public BaseMenuPanelController panelController;

	public void Destroy()
	{
		menuButton = null;
		panelController = null;
	}
}
