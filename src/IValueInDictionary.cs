/// <summary>
/// Values that supply their own string key for storage in a dictionary.
/// </summary>
public interface IValueInDictionary
{
    string GetKey();
}
