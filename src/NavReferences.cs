/*
 * Holds one navigation item's neighbours in six directions plus a parent link; unset directions
 * stay null, and Destroy clears all seven.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class NavReferences
{
    public INavItem up;
    public INavItem left;
    public INavItem right;
    public INavItem down;
    public INavItem forward;
    public INavItem backward;
    public INavItem parent;

    public void Destroy()
    {
        up = null;
        down = null;
        left = null;
        right = null;
        forward = null;
        backward = null;
        parent = null;
    }
}
