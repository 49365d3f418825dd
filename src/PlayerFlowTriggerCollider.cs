using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Este es el componente que se pone en el collider que activa el cambio de Hint de FLOW.
/// </summary>
public class PlayerFlowTriggerCollider : MonoBehaviour
{
    List<PlayerDetector> playerDetectors = new List<PlayerDetector>();

    public void EnterToCollider(PlayerDetector playerDetector)
    {
        // The checks keep each detector in the list at most once.
        if (!playerDetectors.Contains(playerDetector))
        {
            playerDetectors.Add(playerDetector);
        }
    }

    public void ExitFromCollider(PlayerDetector playerDetector)
    {
        if (playerDetectors.Contains(playerDetector))
        {
            playerDetectors.Remove(playerDetector);
        }
    }

    /// <summary>
    /// A disabled collider raises no exit event, so each detector is told here to leave.
    /// </summary>
    void OnDisable()
    {
        foreach (var i in playerDetectors)
        {
            i.ForcePlayerExitFromCollider();
        }
    }
}
