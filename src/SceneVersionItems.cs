/*
 * Shows one of two scene variants: SetDemoItems activates the demo object and hides the production
 * one, and SetProductionItems does the reverse. Until one is called, both keep their authored
 * state.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using Sirenix.Utilities;
using Object = System.Object;
using RenderSettings = UnityEngine.RenderSettings;

public class SceneVersionItems : MonoBehaviour
{
    public GameObject ProductionVersion;
    public GameObject DemoVersion;


    public void SetDemoItems()
    {
        ProductionVersion?.SetActive(false);
        DemoVersion?.SetActive(true);
    }

    public void SetProductionItems()
    {
        ProductionVersion?.SetActive(true);
        DemoVersion?.SetActive(false);
    }
}
