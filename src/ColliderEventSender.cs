using System;
using UnityEngine;

/// <summary>
/// Forwards the trigger events of the collider on its object, so a component elsewhere can react
/// to them.
/// </summary>
public class ColliderEventSender : MonoBehaviour
{
    public event Action<Collider> OnTriggerEnterAction;

    private void OnTriggerEnter(Collider other)
    {
        OnTriggerEnterAction?.Invoke(other);
    }
}
