/*
 * A navigation node with the same neighbour lookup as MenuItemButton, but one that never becomes
 * the selection itself. Resolve forwards to resolveDestination, so moving onto it lands on that
 * item instead, and EnableHighlight does nothing. resolveDestination must be assigned before any
 * move reaches this node. Children can name it as their parent so it answers for directions they
 * have no link for.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TestParentItem : MonoBehaviour, INavItem
{
    public NavReferences navigationReferences;
    public INavItem resolveDestination;

    private bool disabled = false;
    
    public void EnableHighlight(bool value)
    {
        
    }

    public Transform GetTransform()
    {
        return transform;
    }
    
    public bool isDisabled
    {
       get{return disabled;}
       set { disabled = value; }
    }

    private void OnDestroy()
    {
        navigationReferences?.Destroy();
        navigationReferences = null;
        resolveDestination = null;
    }

    public INavItem Move(NavMovement movement)
    {
        INavItem tmpOutput = null;
        switch (movement)
        {
            case NavMovement.Up: tmpOutput = navigationReferences.up; break;
            case NavMovement.Down: tmpOutput = navigationReferences.down; break;
            case NavMovement.Left: tmpOutput = navigationReferences.left; break;
            case NavMovement.Right: tmpOutput = navigationReferences.right; break;
            case NavMovement.Backward: tmpOutput = navigationReferences.backward; break;
            case NavMovement.Forward: tmpOutput = navigationReferences.forward; break;
        }

        if (tmpOutput == null)
        {
            if (navigationReferences.parent != null)
            {
                // When this node has no link, the move is handed on to its own parent, so lookups
                // can climb a chain of parents.
                tmpOutput = navigationReferences.parent.Move(movement)?.Resolve();
            }
        }

        if (tmpOutput == null)
        {
            return null;
        }
        
        return tmpOutput.Resolve();
    }

    public INavItem Resolve()
    {
        // Forwarding the call lets a chain of parents end at the first item whose Resolve returns
        // itself.
        return resolveDestination.Resolve();
    }


    public void SetMovement(NavReferences references)
    {
        navigationReferences = references;
    }

    public GameObject GetGameObject()
    {
        return gameObject;
    }

    public INavItem GetParent()
    {
        return navigationReferences.parent;
    }
}
