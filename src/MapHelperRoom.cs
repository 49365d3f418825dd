/*
 * Highlights the map entry for the active scene and keeps the highlights in step with the selected
 * archive tab. Start finds the first entry whose name equals the active scene name and copies its
 * tabID. It then moves the ping to the highlight and enables emission on the highlight's material.
 * It presses the matching available tab and starts a looping tween that pulses emission. Update
 * compares the controller's current tab with currentTabID and, on a change, shows only the
 * current-scene entries for that tab. OnDestroy drops the held references.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapHelperRoom : MonoBehaviour
{
    public List<MapHelperStringToGameObject> sceneToGameObjects = new List<MapHelperStringToGameObject>();

    public GameObject ping;

    public float minIntensity = 0.7f;

    public float maxIntensity = 4f;

    public float flickerTime = 1f;

    public Color tintColor = Color.white;

    /// <summary>
    /// Stays "Map_A" until Start finds a matching entry or Update copies the selected tab.
    /// </summary>
    public string currentTabID = "Map_A";

    private string currentScene;

    public ItemObservationBase obsBase;

    private bool shouldUpdate;

    private GameObject m_ownGO;

    private void Awake()
    {
        // Cached so the emission tween in Start can use this object as its target.
        m_ownGO = gameObject;
    }

    private void OnDestroy()
    {
        m_ownGO = null;
        sceneToGameObjects?.Clear();
        sceneToGameObjects = null;
        obsBase = null;
        currentTabID = null;
    }

    public void Start()
    {
        currentScene = SceneManager.GetActiveScene().name;
        MapHelperStringToGameObject mapHelperStringToGameObject = null;
        // Names are compared with exact, case-sensitive equality, and the break keeps the first
        // match.
        foreach (MapHelperStringToGameObject sceneToGameObject in sceneToGameObjects)
        {
            if (sceneToGameObject.name == currentScene)
            {
                mapHelperStringToGameObject = sceneToGameObject;
                currentTabID = mapHelperStringToGameObject.tabID;
                break;
            }
        }
        // With no matching entry, or a matching entry that has no highlight, no ping, emission or
        // tween is set up.
        if (mapHelperStringToGameObject == null)
        {
            return;
        }
        if (mapHelperStringToGameObject.highlight == null)
        {
            return;
        }
        if (ping != null)
        {
            ping.transform.position = mapHelperStringToGameObject.highlight.transform.position;
            ping.SetActive(value: true);
        }
        mapHelperStringToGameObject.highlight.SetActive(value: true);
        // Reading Renderer.material gives this renderer its own material instance, so the pulsing
        // affects only this highlight.
        Material mat = mapHelperStringToGameObject.highlight.gameObject.GetComponent<Renderer>().material;
        // Turns on the emission keyword so that writes to _EmissionColor take effect on shaders
        // that use it.
        mat.EnableKeyword("_EMISSION");
        if (obsBase != null && obsBase.ArchiveLetterController != null)
        {
            // Every available tab whose ID equals currentTabID is pressed, in list order.
            foreach (ItemObservationBase.TabsPositions item in obsBase.ArchiveLetterController.TabsDefinition)
            {
                if (item.isAvailable && currentTabID == item.tabID)
                {
                    obsBase.ArchiveLetterController.TabPressed(item);
                }
            }
        }
        // Tweens from minIntensity to maxIntensity over flickerTime seconds and back again,
        // repeating. With the defaults, tintColor is scaled from 0.7 to 4 and back, each leg
        // taking one second.
        LeanTween.value(m_ownGO, minIntensity, maxIntensity, flickerTime).setOnUpdate(delegate(float val)
        {
            mat.SetColor("_EmissionColor", tintColor * val);
        }).setLoopPingPong();
    }

    public void Update()
    {
        // While no tab is selected, nothing is synced and currentTabID is left unchanged.
        if (obsBase.ArchiveLetterController.m_currTab == null)
        {
            return;
        }
        if (obsBase.ArchiveLetterController.m_currTab.tabID != currentTabID)
        {
            // Entries for other scenes are skipped. Among current-scene entries, those whose tabID
            // equals the new tab are shown and the rest are hidden.
            foreach (MapHelperStringToGameObject sceneToGameObject in sceneToGameObjects)
            {
                if (!(sceneToGameObject.name == currentScene))
                {
                    continue;
                }
                if (sceneToGameObject.tabID == obsBase.ArchiveLetterController.m_currTab.tabID)
                {
                    sceneToGameObject.highlight.SetActive(value: true);
                    continue;
                }
                sceneToGameObject.highlight.SetActive(value: false);
            }
        }
        // Stored every frame so the highlight loop runs only on the frame the tab changes.
        currentTabID = obsBase.ArchiveLetterController.m_currTab.tabID;
    }
}
