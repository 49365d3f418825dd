/*
 * A menu button that finds its neighbours through explicit links. Move looks up the link for a
 * direction and asks the parent item when that link is empty, then resolves the result to a
 * concrete item. The highlight object follows the selected flag, which is polled every frame.
 */
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MenuItemButton : MonoBehaviour, INavItem
{
    public NavReferences navigationReferences;
    
    public GameObject Highlight;
    public TextMeshProUGUI Text;
    public bool selected = false;

    private bool disabled = false;
    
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
        Text = null;
        Highlight = null;
    }

    /// <summary>
    /// The parent is asked only when this button has no link in that direction; if neither finds
    /// one the result is null and the caller keeps its selection.
    /// </summary>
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
        return this;
    }


    public void SetMovement(NavReferences references)
    {
        navigationReferences = references;
    }


    /// <summary>
    /// Only sets the flag; Update turns the highlight object on or off on the next frame.
    /// </summary>
    public void EnableHighlight(bool value)
    {
        selected = value;
    }

    void Update()
    {
        if (selected)
        {
            Highlight.SetActive(true);
        }
        else
        {
            Highlight.SetActive(false);
        }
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
