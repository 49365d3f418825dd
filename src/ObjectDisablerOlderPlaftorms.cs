/*
 * On Awake, deactivates the older-platform object of each listed pair and skips pairs where it is
 * null.
 */
using System.Collections.Generic;
using UnityEngine;


public class ObjectDisablerOlderPlaftorms : MonoBehaviour
{
   public List<PlatformEnabler> platformEnablers;

    void Awake()
    {
        foreach(var currentPlatform in platformEnablers)
        {
            if(currentPlatform.olderPlaftform!=null)
            {
                currentPlatform.olderPlaftform.SetActive(false);

            }

          
        }

        
    }
}

/// <summary>
/// Pairs a power-platform object with an older-platform object. Only the older one is used in this
/// file.
/// </summary>
[System.Serializable]
public class PlatformEnabler
{
    public GameObject powerPlatform;
    public GameObject olderPlaftform;
}
