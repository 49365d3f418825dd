/// <summary>
/// Two attack strengths, with Light as the zero value and default.
/// </summary>
public enum ForceOfAttack
{
    Light,
    Strong
}
