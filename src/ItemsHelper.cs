/*
 * Creates one InventoryItems from the given managers and data delegate, exposes it, forwards
 * additions to its Add, and on Destroy tears it down and drops it.
 */
using TS.Items;

public class ItemsHelper
{
    InventoryItems m_InventoryItems;
    public ItemsHelper(UserDataManager gameplayManager, GameplaySceneManager sceneManager, GetGameplayData mGameplayData)
    {
        m_InventoryItems = new InventoryItems(gameplayManager, sceneManager, mGameplayData);
    }

    public InventoryItems UserInventory
    {
        get { return m_InventoryItems; }
    }

    public TS.Items.CollectableSaveData AddToInventory(TS.Items.CollectableSaveData saveDataItem)
    {
        return m_InventoryItems.Add(saveDataItem);
    }

    /// <summary>
    /// After Destroy, UserInventory returns null and AddToInventory can no longer be called.
    /// </summary>
    public void Destroy()
    {
        m_InventoryItems.Destroy();
        m_InventoryItems = null;
    }
}
