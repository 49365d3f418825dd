/*
 * Resolves item interactuables from the current scene's item info and combines two collected
 * items. GetInteractuable maps a hint id to an item link and builds the interactuable under the
 * link's ItemID. MergeInteractuables checks whether two items fit together and, if they do,
 * resolves the resulting id through the same lookup.
 */
using TS.Items;
using UnityEngine;

public class InteractiveGameplayItem : InteractuableType
{
    #region cita

    public override InteractuableManager.Interactuable GetInteractuable(string hintableID)
    {
        InteractuableManager.Interactuable interactuable = null;
        var itemLink = GetItemLink(hintableID);
        if (itemLink == null) return null;
        // The interactuable is keyed by the link's ItemID, not by the hint id passed in.
        var itemId = itemLink.ItemID;

        if (itemLink != null)
            interactuable = GenerateInteractuable(itemId, itemLink);
        else
            Debug.LogWarning("requested item not founded");

        return interactuable;
    }

    public SceneDataSO.InteractableGameplayItemInfo GetItemLink(string hintableID)
    {
        var sceneDataSo = m_interactuableManager.mGameplaySceneManager.GetSceneData();
        var currentSceneId = m_interactuableManager.mGameplaySceneManager.GetCurrentSceneID();

        return sceneDataSo.GetSingleInteractableGameplayItemInfo(currentSceneId, hintableID);
    }
    
    public CollectableBase GetItem(string id)
    {
        return m_interactuableManager.mGameplaySceneManager.GetSceneData().GetItem(id);
    }
    
    public override InteractuableManager.Interactuable MergeInteractuables(string idA, string idB)
    {
        var itemA = GetItem(idA);
        var itemB = GetItem(idB);

        InteractuableManager.Interactuable interactuable = null;
        // Both ids must resolve to CollectableItem; any other item type or a missing item yields
        // null. The match is one-way, since A's InteractuableToMixID must equal B's
        // interactableID, so swapping the arguments can fail.
        if (itemA is CollectableItem collectableItemA && itemB is CollectableItem collectableItemB)
        {
            // test result success or failure
            if (collectableItemA.InteractuableToMixID == collectableItemB.interactableID)
            {
                var itemId = collectableItemA.InteractuableOnMixID;
                // The mix result id is treated as a hint id and looked up in the current scene, so
                // a result not listed there gives null.
                interactuable = GetInteractuable(itemId);
                if (interactuable == null)
                    Debug.LogWarning("Interactuableid doesnt exist");
            }
        }

        // success -> InteractuableOnMixID success
        // failure -> InteractiveGameplayItem failure
        return interactuable;
    }
}

#endregion
