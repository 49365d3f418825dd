/*
 * A component that exposes one public Transform, MountPoint, for other code to read.
 */
using UnityEngine;

public class WeaponPoint : MonoBehaviour
{

    public Transform MountPoint;

}
