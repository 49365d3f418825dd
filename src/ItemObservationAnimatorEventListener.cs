/*
 * Relays animation events, by name, to whoever subscribed to OnEventTrigger.
 */
using System;
using UnityEngine;

public class ItemObservationAnimatorEventListener : MonoBehaviour
{
    public Action<string> OnEventTrigger;

    public void AnimationEvent(string eventName)
    {
        OnEventTrigger?.Invoke(eventName);
    }
}
