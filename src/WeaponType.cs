/*
 * Weapon categories, from one-handed and two-handed to specific tools.
 */
using UnityEngine;

public enum WeaponType
{
    OneHanded,
    TwoHanded,
    ElectricalStun,
    Bazooka,
    Lighter,
    Crowbar,
}
