/*
 * Swaps a scene between two object variants. Awake shows the uncensored object, and
 * EnableCensoringOnScene hides it and shows the censored one. A call made before Awake runs is
 * undone by Awake.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SceneCensor : MonoBehaviour
{
    public GameObject censoredObject;
    
    public GameObject uncensoredObject;

    private void Awake()
    {
        censoredObject.SetActive(false);
        uncensoredObject.SetActive(true);
    }

    public void EnableCensoringOnScene()
    {
        censoredObject.SetActive(true);
        uncensoredObject.SetActive(false);
    }
}
