/*
 * Relays the animator's StartDamage and StopAttack event calls to the assigned delegates; with no
 * delegate assigned, a call does nothing.
 */
using UnityEngine;

public class PlayerAnimationEventsProxy : MonoBehaviour
{
    public System.Action StartDamageEvent;
    public System.Action StopAttackEvent;

    public void StartDamage()
    {
        StartDamageEvent?.Invoke();
    }

    public void StopAttack()
    {
        StopAttackEvent?.Invoke();
    }
}
