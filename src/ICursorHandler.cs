/// <summary>
/// Lets a cursor be given a navigation item and placed on the selected option.
/// </summary>
public interface ICursorHandler
{
    void SetNavOption(INavItem navItem);
    void PlaceCursorOnSelectedOption();
}
