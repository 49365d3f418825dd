/*
 * Node in a menu navigation graph that moves by direction, resolves to a target, and exposes its
 * parent, transform and highlight.
 */
using UnityEngine;

public interface INavItem
{
    bool isDisabled { get; set; }

    INavItem Move(NavMovement movement);

    void SetMovement(NavReferences references);

    INavItem Resolve();

    Transform GetTransform();

    GameObject GetGameObject();

    INavItem GetParent();

    void EnableHighlight(bool value);
}
