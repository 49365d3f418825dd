/*
 * Holds a list of per-scene interactable item groups; PopulateData replaces it with a new list
 * copied from the given array.
 */
using UnityEngine;
using System.Collections.Generic;
using static SceneDataSO;

public class ItemsBySceneSO : ScriptableObject
{
    public List<InteractableGameplayItemsByScene> itemsByScene;

    public void PopulateData(InteractableGameplayItemsByScene[] itemsList)
    {
        this.itemsByScene = new List<InteractableGameplayItemsByScene>(itemsList);
    }
}
