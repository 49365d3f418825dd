/// <summary>
/// Selectable character skins; DEFAULT is the zero value and so the default.
/// </summary>
public enum CarolineSkinsEnum
{
    DEFAULT,
    STEAMPUNK,
    NURSE,
}
