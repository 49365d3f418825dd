using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using TS.Items;
using UnityEngine.SceneManagement;

public class CollectablesManager : InteractuableType
{
    //Description: Consultar objeto dependiendo de su id
    //Input: id => Id del objeto a consultar
    //Output: return : Objeto Interactable
    public override InteractuableManager.Interactuable GetInteractuable(string id)
    {
        List<CollectableItem> listCollectable = m_interactuableManager.mGameplaySceneManager.GetSceneData().collectableDefinition.GetCollectableList();

        //Consultar si en base de datos existe el objeto
        //Si existe el objeto crear y generar el objeto , asociar el valor del objeto al Data.
        
        InteractuableManager.Interactuable interactuable = null;
        // An id already found is served from the cache without scanning the scene list again.
        if (collectableObjectsCache.ContainsKey(id))
        {
            interactuable = GenerateInteractuable(id, collectableObjectsCache[id]);
        }
        else
        {
            List<CollectableBase> coincidences = new List<CollectableBase>();
            foreach(CollectableBase collectableItem in listCollectable)
                if (collectableItem.interactableID == id)
                {
                    coincidences.Add(collectableItem);
                }

            
            // When several entries share an id, the first in list order wins and is cached.
            if (coincidences.Count >= 1)
            {
                if (coincidences.Count > 1)
                {
                    Debug.LogWarning("Multiple interactuables found");
                }
                var collectable = coincidences[0];
                collectableObjectsCache.Add(id, collectable);
                interactuable = GenerateInteractuable(collectable.interactableID, collectable);
            }
        }

        return interactuable;
    }

    public static CollectableType GetCollectableType(object collectableObject)
    {
        CollectableBase collectable = (CollectableBase)collectableObject;
        return collectable.type;

    }

    //Implementamos función para que hintable devuelva objeto interactable en base de ids.
    public override InteractuableManager.Interactuable MergeInteractuables(string idA, string idB)
    {
        CollectableBase collectableItemA = GetCollectableByID(idA);
        CollectableBase collectableItemB = GetCollectableByID(idB);

        InteractuableManager.Interactuable interactuable = null;
        if (collectableItemA is CollectableItem && collectableItemB is CollectableItem)
        {
            CollectableItem itemA = (CollectableItem)collectableItemA;
            CollectableItem itemB = (CollectableItem)collectableItemB;

            // The merge is one-way: A must name B as its mix partner, so swapping the arguments
            // can give null.
            if (itemA.InteractuableToMixID == itemB.interactableID)
            {
                string interactuableFinalId = itemA.InteractuableOnMixID;

                interactuable = GetInteractuable(interactuableFinalId);
                if (interactuable is null)
                {
                    UnityEngine.Debug.Log("Interactuableid doesent exist");
                }
            }

        }

        return interactuable;
    }



    public CollectableBase GetCollectableByID(string id)
    {
        CollectableBase collectableItem = null;
        InteractuableManager.Interactuable interactuable = null;


        // Goes through GetInteractuable, which serves cached ids and otherwise looks the id up in
        // the scene collectable list.
        interactuable = GetInteractuable(id);
        if (interactuable != null && interactuable.InteractuableData is CollectableBase)
        {
            collectableItem = (CollectableBase)interactuable.InteractuableData;
        }

        return collectableItem;

    }

    private Dictionary<string, CollectableBase> collectableObjectsCache = new Dictionary<string, CollectableBase>();
}
