/*
 * Fades a set of lights in and out around a hintable's action. Setup records each light's starting
 * intensity and then turns the light off. TriggerBeforeAction tweens each light from zero up to
 * its recorded value over time seconds, and TriggerAfterAction tweens it back down to zero. Setup
 * has to run before either trigger, because both iterate lightsDict.
 */
using System.Collections.Generic;
using UnityEngine;

public class InteractiveLight : MonoBehaviour, IHintableCustomBehaviour
{
    public List<Light> lights;

    public Dictionary<Light,float> lightsDict;

    public float time;

    GameObject m_ownGO;
    void Awake()
    {
        m_ownGO = gameObject;
    }

    void OnDestroy()
    {
        lights?.Clear();
        lights = null;

        lightsDict?.Clear();
        lightsDict = null;

        m_ownGO = null;
    }
    public void TriggerAfterAction()
    {
        Debug.Log("After!");
        foreach (var l in lightsDict)
        {
            try
            {
                // The tweens are owned by this GameObject, which Awake caches.
                LeanTween.value(m_ownGO, l.Value, 0, time).setOnUpdate((float val) =>
                {
                    TweenLights(l.Key, val);
                });
            }
            catch (System.Exception e)
            {
                Debug.Log(e);
            }
        }
    }

    public void TriggerBeforeAction()
    {
        Debug.Log("Before!");
        foreach (var l in lightsDict)
        {
            LeanTween.value(m_ownGO, 0, l.Value, time).setOnUpdate((float val) =>
            {
                TweenLights(l.Key, val);
            });
        }
    }

    public void Setup(HintableBehaviour hintable,bool initialized)
    {
        lightsDict = new Dictionary<Light, float>();
        foreach (var l in lights)
        {
            // If a light appears twice in lights, the second pass records 0, because the first
            // pass already zeroed it.
            lightsDict[l] = l.intensity;
            l.intensity = 0;
        }
    }

    public void TweenLights(Light obj, float val)
    {
        obj.intensity = val;
    }
}
