namespace TS.Items
{
    /// <summary>
    /// Kind of a collectable, as reported by CollectableBase.type.
    /// </summary>
    public enum CollectableType
    {
        None,
        Item,
        Archive
    }
}
