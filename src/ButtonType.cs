/// <summary>
/// Kinds of menu buttons, with None as the default zero value.
/// </summary>
public enum ButtonType
{
    None,
    ItemGridButton,
    SubmenuButton,
    TopPanelButton,
    DoneButton,
    OptionMenuButton,
    MainMenuButton,
    GenericButton
}
