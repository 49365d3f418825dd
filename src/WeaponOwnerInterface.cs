/*
 * Weapon owners receive a GotAKill notification through this single method.
 */
using UnityEngine;

public interface WeaponOwnerInterface
{
    void GotAKill();
}
