/*
 * Switches a scene's lights, reflection probes, lens flares, emissive materials and helper objects
 * between an on state and an off state read from the user data manager. On scene entry it gathers
 * components under the scene's light and emission parents plus explicit lists, records each
 * emissive renderer's original emission colors, and applies the current state. On exit it releases
 * all of it. While a scene is active, Update polls the stored state every frame and reapplies it
 * only when it changes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LightsManager : TormentedManager
{

    private UserDataManager dataManager;
    public List<Light> lightsArray = new List<Light>();
    private GameObject lightsParent = null;
    public List<Light> cachedLights = new List<Light>();
    public List<MeshRenderer> cachedMeshes = new List<MeshRenderer>();
    public List<MeshRenderer> emissionsArray = new List<MeshRenderer>();
    public List<ReflectionProbe> cachedProbes = new List<ReflectionProbe>();
    public List<LensFlare> cachedFlares = new List<LensFlare>();
    private GameObject emissionsParent = null;
    private bool shouldUpdate = false;
    public List<GameObject> objectsToTurnOff;
    public List<GameObject> objectsToTurnOn;
    /// <summary>
    /// Starts false and is not reset on scene exit, so Update compares against the last state seen
    /// in any scene.
    /// </summary>
    private bool lastLightState = false;
    /// <summary>
    /// When set, lights under the lights parent stay enabled even in the off state; the explicit
    /// light list, probes and flares still follow the state.
    /// </summary>
    private bool _onLights;
    private bool _offShadows;
    private bool _hardShadows;

    /// <summary>
    /// Original emission colors per GameObject instance id, one entry per material that has
    /// _EmissionColor, in material order. TurnLights reads them back to restore emission.
    /// </summary>
    Dictionary<int, List<Color>> emissionMappings;
    /// <summary>
    /// Passes no callback to the base, so readiness is reported only after the data manager
    /// reference is stored.
    /// </summary>
    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs, null);
        dataManager = managerRefs.userDataManager;
        onManagerReady?.Invoke(true);
    }

    public override void OnSceneEnter(Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);

        SceneLights sceneLights = m_managerRefs.sceneRequiredComponents.SceneLights;

        // A scene without SceneLights reports ready at once, without gathering anything or
        // enabling polling.
        if (!sceneLights)
        {
            onManagerReady?.Invoke(true);
            return;
        }

        lightsParent = sceneLights.lights;
        emissionsParent = sceneLights.emissions;
        lightsArray = sceneLights.lightsArray;
        emissionsArray = sceneLights.emissionsArray;
        objectsToTurnOff = sceneLights.objectsToTurnOff;
        objectsToTurnOn = sceneLights.objectsToTurnOn;
        _onLights = sceneLights.OnLights;
        shouldUpdate = true;
        cachedLights = new List<Light>();
        cachedMeshes = new List<MeshRenderer>();
        cachedProbes = new List<ReflectionProbe>();
        cachedFlares = new List<LensFlare>();
        // Each list is rebuilt fresh above, so a missing parent leaves its list empty rather than
        // holding the previous scene's components.
        if (lightsParent != null)
        {
            cachedLights = lightsParent.GetComponentsInChildren<Light>().ToList();
        }
        if (emissionsParent != null)
        {
            cachedMeshes = emissionsParent.GetComponentsInChildren<MeshRenderer>().ToList();
        }
        if (lightsParent != null)
        {
            cachedProbes = lightsParent.GetComponentsInChildren<ReflectionProbe>().ToList();
        }
        if (lightsParent != null)
        {
            cachedFlares = lightsParent.GetComponentsInChildren<LensFlare>().ToList();
        }
        emissionMappings = new Dictionary<int, List<Color>>();
        // Renderer.materials returns this renderer's own material instances, so the colors
        // recorded and later set here affect only this renderer.
        foreach (MeshRenderer rend in cachedMeshes)
        {
            List<Color> tempColors = new List<Color>();
            foreach (Material mat in rend.materials)
            {
                if (mat.HasProperty("_EmissionColor"))
                {
                    Color color = mat.GetColor("_EmissionColor");
                    tempColors.Add(color);
                }
            }
            // A renderer already recorded, for example one that is both under the emissions parent
            // and in the explicit list, keeps its first color list; the repeat is only logged.
            int id = rend.gameObject.GetInstanceID();
            if (!emissionMappings.ContainsKey(id))
            {
                emissionMappings.Add(id, tempColors);
            }
            else
            {
                Debug.Log("Emmision already added obj: " + rend.name);
            }
        }
        foreach (MeshRenderer rend in emissionsArray)
        {
            List<Color> tempColors = new List<Color>();
            foreach (Material mat in rend.materials)
            {
                if (mat.HasProperty("_EmissionColor"))
                {
                    Color color = mat.GetColor("_EmissionColor");
                    tempColors.Add(color);
                }
            }

            {
                int id = rend.gameObject.GetInstanceID();
                if (!emissionMappings.ContainsKey(id))
                {
                    emissionMappings.Add(id, tempColors);
                }
                else
                {
                    Debug.Log("Emmision already added obj: " + rend.name);
                }
            }
        }
        // Applies the stored state immediately; an exception is logged rather than thrown, so the
        // ready callback below still runs.
        try
        {
            TurnLights(dataManager.GetLightsState());
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
        onManagerReady?.Invoke(true);
    }

    /// <summary>
    /// Clears every scene reference and stops polling; the lists stay null until the next
    /// OnSceneEnter replaces them.
    /// </summary>
    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);

        cachedLights = null;
        cachedMeshes = null;
        cachedProbes = null;
        cachedFlares = null;

        lightsParent = null;
        emissionsParent = null;

        lightsArray = null;
        emissionsArray = null;

        objectsToTurnOff = null;
        objectsToTurnOn = null;

        _onLights = false;
        _offShadows = false;
        shouldUpdate = false;
        emissionMappings = null;
        onManagerReady?.Invoke(true);
    }

    /// <summary>
    /// Applies one state to every gathered group. Turning off sets each emissive material's
    /// _EmissionColor to black, and turning on writes back the recorded colors. Objects in
    /// objectsToTurnOff are active while lights are on, and those in objectsToTurnOn are active
    /// while lights are off. An exception partway through leaves the earlier groups already
    /// switched.
    /// </summary>
    private void TurnLights(bool value)
    {
        foreach (var item in cachedLights)
        {
            if (_onLights)
            {
                item.enabled = true;
            }
            else
            {
                item.enabled = value;
            }
        }

        foreach (var item in cachedMeshes)
        {
            if (!value)
            {

                foreach (int i in (0).To(item.materials.Count(), 1))
                {
                    if (item.materials[i].HasProperty("_EmissionColor"))
                    {
                        item.materials[i].SetColor("_EmissionColor", new Color(0, 0, 0));
                    }
                }
            }
            else
            {
                int colorIndex = 0;
                foreach (int i in (0).To(item.materials.Count(), 1))
                {
                    if (item.materials[i].HasProperty("_EmissionColor"))
                    {
                        // The recorded list holds only materials with _EmissionColor, so it is
                        // indexed by a separate counter rather than by material position.
                        item.materials[i].SetColor("_EmissionColor", emissionMappings[item.gameObject.GetInstanceID()][colorIndex++]);
                    }
                }
            }
        }
        // Probes and flares follow the state directly, unlike lights under the parent, which
        // _onLights can hold on.
        foreach (var item in cachedProbes)
        {
            item.enabled = value;
        }
        foreach (var item in cachedFlares)
        {
            item.enabled = value;
        }

        foreach (var item in lightsArray)
        {
            item.enabled = value;
        }
        // Explicit emissive renderers are switched the same way as those under the emissions
        // parent, using the colors recorded for them on entry.
        foreach (var item in emissionsArray)
        {
            if (!value)
            {

                foreach (int i in (0).To(item.materials.Count(), 1))
                {
                    if (item.materials[i].HasProperty("_EmissionColor"))
                    {
                        item.materials[i].SetColor("_EmissionColor", new Color(0, 0, 0));
                    }
                }
            }
            else
            {
                int colorIndex = 0;
                foreach (int i in (0).To(item.materials.Count(), 1))
                {
                    if (item.materials[i].HasProperty("_EmissionColor"))
                    {
                        item.materials[i].SetColor("_EmissionColor", emissionMappings[item.gameObject.GetInstanceID()][colorIndex++]);
                    }
                }
            }
        }

        foreach (var obj in objectsToTurnOff)
        {
            obj.SetActive(value);
        }
        foreach (var obj in objectsToTurnOn)
        {
            obj.SetActive(!value);
        }
    }

    /// <summary>
    /// Polls the data manager each frame while a scene is active and reapplies the state only on a
    /// change. Because lastLightState starts false, a true state on the first frame is applied
    /// again even though OnSceneEnter already applied it.
    /// </summary>
    private void Update()
    {
        if (!this.shouldUpdate)
            return;
        bool state = dataManager.GetLightsState();
        if (lastLightState != state)
        {
            try
            {
                TurnLights(state);
            }
            catch (Exception e)
            {
                Debug.Log(e);
            }
        }
        // Recorded even when TurnLights threw, so a failed switch is not retried until the state
        // changes again.
        lastLightState = state;
    }
}
