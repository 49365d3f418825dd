/*
 * Relays an animation-event method call to the subscribers of AtomicManDropHammerEvent and drops
 * all subscribers when destroyed.
 */
using UnityEngine;
using System;

public class EnemyAnimationEventsProxy : MonoBehaviour
{
    public Action AtomicManDropHammerEvent;
    public void AtomicManDropHammer() {
        AtomicManDropHammerEvent?.Invoke();
    }

    void OnDestroy() {
        AtomicManDropHammerEvent = null;
    }
}
