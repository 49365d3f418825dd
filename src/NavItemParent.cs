/*
 * A navigation node that links to neighbours and stands in for another item. Moving reads the link
 * for the requested direction. If that link is empty, it asks the parent link instead. The result
 * is then resolved so callers land on a concrete item. Resolving this node hands off to
 * resolveDestination.
 */
using UnityEngine;
using static NavItemButton;

[System.Serializable]
public class NavItemParent : MonoBehaviour, INavItem
{
    public NavReferences navigationReferences;
    public NavItemButton resolveDestination;

    private bool disabled=false;
    public bool isDisabled
    {
        get
        {
            return disabled;
        }
        set
        {
            disabled = value;
        }
    }

    public void  EnableHighlight(bool value)
    {
    }

    public Transform GetTransform()
    {
        return transform;
    }

    private void OnDestroy()
    {
        // Destroys the references object and drops both links, so this node no longer points at
        // other items.
        navigationReferences?.Destroy();
        navigationReferences = null;
        resolveDestination = null;
    }

    /// <summary>
    /// navigationReferences must be set, for example through SetMovement, before Move runs, because
    /// it is read here without a null check.
    /// </summary>
    public INavItem Move(NavMovement movement)
    {
        INavItem i = null;
        switch (movement)
        {
            case NavMovement.Up:
                i = navigationReferences.up;
                break;
            case NavMovement.Down:
                i = navigationReferences.down;
                break;
            case NavMovement.Left:
                i = navigationReferences.left;
                break;
            case NavMovement.Right:
                i = navigationReferences.right;
                break;
            case NavMovement.Backward:
                i = navigationReferences.backward;
                break;
            case NavMovement.Forward:
                i = navigationReferences.forward;
                break;
            default:
                break;
        }
        // With no direct link, the parent's move result is resolved here and then resolved again
        // below, so it passes through Resolve twice.
        if(i==null && navigationReferences.parent!=null)
        {
            i = navigationReferences.parent.Move(movement)?.Resolve();
        }
        if (i == null)
        {
            return null;
        }
        return i.Resolve();
    }

    public INavItem Resolve()
    {
        // resolveDestination must be assigned, because it is dereferenced without a check.
        return resolveDestination.Resolve();
    }

    public void SetMovement(NavReferences references)
    {
        this.navigationReferences = references;
    }

    public GameObject GetGameObject()
    {
        return this.gameObject;
    }

    public INavItem GetParent()
    {
        return this.navigationReferences.parent;
    }
}
