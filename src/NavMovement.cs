/// <summary>
/// Navigation directions, plus Parent, which matches INavItem's parent link.
/// </summary>
public enum NavMovement
{
    Up,
    Down,
    Left,
    Right,
    Backward,
    Forward,
    Parent
}
