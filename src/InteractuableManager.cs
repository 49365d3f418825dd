using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Serialization;

/// <summary>
/// Class to manage logic about interactuables objects.
/// Here you can find all the objects who make the scene interactives
/// </summary>
public class InteractuableManager : TormentedManager
{
    //Dictionary for each id interactuable guardane
    Dictionary<string, Interactuable> InteractuableCache = new Dictionary<string, Interactuable>();

    /// <summary>
    /// Interactuables types added on editor to manage.
    /// 
    /// </summary>
    public List<InteractuableType> InteractuableTypesList = new List<InteractuableType>();

    /// <summary>
    /// string ids for each type
    /// </summary>
    public string K_InteractableType_Collectable = "collectable";
    public string K_InteractableType_InteractiveZoom = "interactivezoom";
    public string K_InteractableType_Entrance = "entrance";
    public string K_InteractableType_GameplayCommentary = "commentary";
    public string K_InteractableType_Actionable = "actionable";
    public string K_InteractableType_Video = "videozoom";
    public string K_InteractableType_GeneralCommentary = "generalcommentary";
    public string K_InteractableType_Cinematic = "cinematic";
    public string K_InteractableType_InteractiveGameplayItem = "item";
    [FormerlySerializedAs("m_gameplayManager")]
    public IGameplaySceneManager mGameplaySceneManager;


    [System.Serializable]
    public class Interactuable
    {
        public string NameID;
        public string TypeID;
        public InteractuableType interactuableType;
        public object InteractuableData;

    }

    /// <summary>
    /// Passes null to the base so that only this method signals readiness, after every registered
    /// type has had Setup called.
    /// </summary>
    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs, null);
        mGameplaySceneManager =  managerRefs.gameplaySceneManager;
        //initialize types
        foreach (InteractuableType type in InteractuableTypesList)
        {
            type.Setup(this);
        }
        onManagerReady?.Invoke(true);
    }

    public override void OnSceneEnter(Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        //Initialize data
        InteractuableCache = new Dictionary<string, Interactuable>();
        onManagerReady?.Invoke(true);
    }

    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);
        // Between OnSceneExit and the next OnSceneEnter the cache is null, and any lookup in that
        // window throws.
        InteractuableCache = null;
        onManagerReady?.Invoke(true);
    }

    private void OnDestroy()
    {
        InteractuableTypesList?.Clear();
        InteractuableTypesList = null;
        InteractuableCache?.Clear();
        InteractuableCache = null;
        mGameplaySceneManager = null;
    }

    /// <summary>
    /// Get a Interactuable depending of the id
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public Interactuable GetInteractuable(string id)
    {
        // Checks the scene cache first; only on a miss are all registered types searched.
        Interactuable interactuableCached = FindInteractuebleOnCache(id);

        if (interactuableCached == null)
        {
            Interactuable finded = FindInteractuebleOnTypes(id);

            // Misses are not cached, so an unknown id searches every type again on each call.
            if (finded!=null)
            {
                InteractuableCache.Add(id, finded);
            }

            return finded;
        }
        else
        {
            return interactuableCached;
        }
    }

    /// <summary>
    /// Get a Interactuable list depending on a list of ids
    /// </summary>
    /// <param name="idList"></param>
    /// <returns></returns>
    public List<Interactuable> GetInteractuableList(List<string> idList)
    {
        List<Interactuable> list = new List<Interactuable>();

        foreach(string id in idList)
        {
            Interactuable interactuable = GetInteractuable(id);
            list.Add(interactuable);
        }
        return list;
    }

    /// <summary>
    /// Try get the interactive from the cache Dic
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Interactuable FindInteractuebleOnCache(string id)
    {
        Interactuable interactula = null;

        if (InteractuableCache.ContainsKey(id))
        {
            interactula = InteractuableCache[id];
        }
        return interactula;
    }

    /// <summary>
    /// Get a intercuable searching in the dictionarys.
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    Interactuable FindInteractuebleOnTypes(string id)
    {
        List<Interactuable> interactualesFounds = new List<Interactuable>();
        Interactuable interactuable;

        foreach (InteractuableType type in InteractuableTypesList)
        {
            Interactuable intera = type.GetInteractuable(id);
            if (intera != null)
            {
                interactualesFounds.Add(intera);
            }
        }

        if (interactualesFounds.Count >1)
        {
            Debug.LogWarning("More than one interactuable found with the id: "+ id);
            interactuable = interactualesFounds[0];
        }
        else if(interactualesFounds.Count == 1)
        {
            interactuable = interactualesFounds[0];
        }
        else
        {
            interactuable = null;
        }

        return interactuable;
    }

    /// <summary>
    /// Return a list of datas depending on the type and the id searched
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="idList"></param>
    /// <returns></returns>
    public List<T> GetInteractuablesOfType<T>(List<string> idList)
    {
        List<T> list = new List<T>();

        List<Interactuable>interactable = GetInteractuableList(idList);
      

           foreach(Interactuable i in interactable)
        {

            // An is test against a null InteractuableData is false, so entries without data are
            // never added.
            if(i != null && i.InteractuableData is T)
            {
                T ite = (T)i.InteractuableData;
                list.Add(ite);
            }
        }

        return list;
    }

    /// <summary>
    /// Return data of a interactable depending on type and if
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="id"></param>
    /// <returns></returns>
    public T GetInteractuableOfType<T>(string id)
    {
        Interactuable i = GetInteractuable(id);
        if (i!=null)
        {
            if (i.InteractuableData is T)
            {
                return (T)i.InteractuableData;
            }

        }
        return default(T); 
    }


    /// <summary>
    /// Usese on merge system to fusion a item with other
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="itemA"></param>
    /// <param name="itemB"></param>
    /// <returns></returns>
    public T MergeInteractuableItems<T>(string itemA, string itemB)
    {
        // default(T) is returned when the types differ or the type gives back no merged result.
        T res = default(T);

        Interactuable A = GetInteractuable(itemA);
        Interactuable B = GetInteractuable(itemB);

        // Both ids must resolve; a null A or B throws here. Only items of the same registered type
        // are merged.
        if (A.interactuableType==B.interactuableType)
        {
            Interactuable merged = A.interactuableType.MergeInteractuables(A.NameID, B.NameID);

            if (merged!=null)
            { 
                // Looks the merged result up again by its NameID, so it is cached and its data is
                // cast to T.
                return GetInteractuableOfType<T>(merged.NameID);
            }
        }

        return res;
    }

    public SceneDataSO.LanguagesEnum GetCurrentLanguage()
    {
        // Needs mGameplaySceneManager, which is set in InitialSetup.
        return mGameplaySceneManager.GetUserDataManager().GetCurrentLanguage();
    }
}
