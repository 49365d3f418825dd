/*
 * Attaches the player's weapon points to the rig's hand bones and manages the equipped weapon
 * instance. InitialSetup checks its fields, finds the bones by name and parents each weapon point
 * to its bone. SetWeapon then either instantiates a weapon prefab and mounts its parts on those
 * points, or destroys the current one.
 */
using UnityEngine;

public class PlayerWeaponBehaviour : MonoBehaviour
{
    public string LeftHandBoneName;
    public string RightHandBoneName;
    public WeaponPoint LeftHandWeaponPoint;
    public WeaponPoint RightHandWeaponPoint;
    public GameObject PlayerRig;
    private WeaponBase m_weaponBase;

    public void InitialSetup()
    {
        if (PlayerRig == null)
        {
            Debug.LogError("Player rig not set on PlayerWeapon behaviour");
            return;
        }

        // Any unset field logs an error and skips the whole setup.
        if (string.IsNullOrEmpty(LeftHandBoneName) || string.IsNullOrEmpty(RightHandBoneName))
        {
            Debug.LogError("PlayerWeapon behaviour don't have defined left or right hands");
            return;
        }

        if (LeftHandWeaponPoint == null || RightHandWeaponPoint == null)
        {
            Debug.LogError("PlayerWeapon behaviour don't have defined left or right Weapon point gameobjects");
            return;
        }

        Transform handOneTransform = null;
        Transform handTwoTransform = null;

        // Searches PlayerRig and its active descendants by exact name; if several share a name,
        // the last one found wins.
        Transform[] children = PlayerRig.GetComponentsInChildren<Transform>();

        foreach (Transform child in children)
        {
            if (string.Equals(child.gameObject.name, LeftHandBoneName))
            {
                handOneTransform = child;
            }
            if (string.Equals(child.gameObject.name, RightHandBoneName))
            {
                handTwoTransform = child;
            }
        }

        // A missing left bone only logs an error, so the right hand is still attached; a missing
        // right bone logs an error and stops.
        if (handOneTransform == null)
        {
            Debug.LogError("PlayerWeapon behaviour left hand bone not found in mesh");
        }
        else
        {
            SetHandBone(handOneTransform, LeftHandWeaponPoint);
        }

        if (handTwoTransform == null)
        {
            Debug.LogError("PlayerWeapon behaviour right hand bone not found in mesh");
            return;
        }
        SetHandBone(handTwoTransform, RightHandWeaponPoint);
    }

    private void SetHandBone(Transform HandOne, WeaponPoint weaponPoint)
    {
        // Zeroing local position and rotation after reparenting puts the weapon point exactly on
        // the bone's pivot and orientation.
        weaponPoint.transform.parent = HandOne;
        weaponPoint.transform.SetParent(HandOne);
        weaponPoint.transform.localPosition = Vector3.zero;
        weaponPoint.transform.localRotation = Quaternion.identity;
    }

    public void SetWeapon(bool equip, GameObject currentWeapon, TS.Items.WeaponHelper weaponHelper, Animator anim)
    {
        // Any previous weapon is destroyed before instantiating, so at most one instance is held;
        // the prefab must carry a WeaponBase.
        if (equip && currentWeapon)
        {
            if (m_weaponBase != null && m_weaponBase.gameObject != null)
            {
                m_weaponBase?.DestroyWeapon();
            }

            GameObject objectToInstantiate = Instantiate(currentWeapon);
            objectToInstantiate.SetActive(true);
            m_weaponBase = objectToInstantiate.GetComponent<WeaponBase>();
            m_weaponBase.SetupComponents(weaponHelper, this.gameObject);
            anim.SetFloat("WeaponType", m_weaponBase.GetWeaponAnimatorFloat());

            m_weaponBase.transform.SetParent(this.transform);
            m_weaponBase.PositionParts(LeftHandWeaponPoint.MountPoint, RightHandWeaponPoint.MountPoint);
        }
        else if (equip == false || currentWeapon == false)
        {
            // Reached on unequip, or when the prefab is null or destroyed, which Unity's object
            // bool conversion treats as false.
            m_weaponBase?.DestroyWeapon();
            m_weaponBase = null;
        }
    }

    public WeaponBase GetCurrentWeapon()
    {
        return m_weaponBase;
    }

    public void ShowMesh(bool b)
    {
        m_weaponBase?.ShowMesh(b);
    }
}
