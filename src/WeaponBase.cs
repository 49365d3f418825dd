/*
 * Ties a weapon's scene object to its WeaponHelper data and its FireWeaponBehaviour.
 * SetupComponents must run before most members are used, since they read the helper or behaviour
 * it assigns. It also passes damage and owner on to the behaviour. PositionParts attaches optional
 * hand meshes to mount points, and DestroyWeapon removes them together with the weapon.
 * FillAttackData copies the helper's combat values into an AttackData supplied by the caller.
 */
using TS.Items;
using UnityEngine;

public class WeaponBase : MonoBehaviour
{
    private WeaponHelper m_weaponHelper;
    public WeaponType weaponType
    {
        get
        {
            return m_weaponHelper.WeaponType;
        }
    }
    public float AttackRange
    {
        get
        {
            return m_weaponHelper.AttackRange;
        }
    }

    public FireWeaponBehaviour m_weaponBehaviour;

    public GameObject m_outParticle;
    public GameObject m_hitParticle;

    public System.Action ShootWeapon;
    public System.Action ReloadWeapon;
    public System.Action DoNothing;

    public GameObject LeftHandMesh;
    public GameObject RightHandMesh;
    private GameObject m_owner;

    public bool activatesAttackByAnimationEvent;

    private void Start()
    {
        if(m_outParticle != null)
            m_outParticle.SetActive(false);
        if (m_hitParticle != null)
            m_hitParticle.SetActive(false);
    }

    public void SetupComponents(WeaponHelper weaponHelper, GameObject owner)
    {
        m_weaponHelper = weaponHelper;
        // The behaviour must sit on this same GameObject, because it is fetched with GetComponent.
        m_weaponBehaviour = GetComponent<FireWeaponBehaviour>();
        m_weaponBehaviour.SetDamage(m_weaponHelper.Damage);
        m_owner = owner;
        m_weaponBehaviour.SetOwner(m_owner);
    }

    public void Attack()
    {
        m_weaponBehaviour.Attack();
    }

    public float GetWeaponAnimatorFloat()
    {
        // Casts the enum to its underlying integer so an animator float can select the weapon; an
        // enum value of 2 gives 2.0.
        return (float)weaponType;
    }

    public WeaponType GetWeaponType()
    {
        return weaponType;
    }

    public virtual void DecreaseAmmoOnShoot()
    {
        m_weaponHelper.DecreaseAmmoByShoot();
    }

    public virtual void ReloadMagazine()
    {
        m_weaponHelper.RechargeMagazineFromInventory();
    }

    public bool CanReload()
    {
        return m_weaponHelper.EnoughAmmoOnInventoryToReload();
    }

    public bool CanShoot()
    {
        return m_weaponHelper.EnoughAmmoToShoot();
    }

    public float RateOfFire
    {
        get
        {
            return m_weaponHelper.GetRateOfFire();
        }
    }

    public float AimHeightReference
    {
        get
        {
            return m_weaponHelper.AimHeightReference;
        }
    }

    public void PositionParts(Transform mountPointLeft, Transform mountPointRight)
    {
        if (LeftHandMesh)
        {
            SetHandBone(mountPointLeft, LeftHandMesh.transform);
        }
        if (RightHandMesh)
        {
            SetHandBone(mountPointRight, RightHandMesh.transform);
        }
    }

    private void SetHandBone(Transform mountPoint, Transform handMesh)
    {
        handMesh.parent = mountPoint;
        handMesh.SetParent(mountPoint);
        // Zeroing local position and rotation snaps the mesh onto the mount point, so it moves
        // with that bone.
        handMesh.localPosition = Vector3.zero;
        handMesh.localRotation = Quaternion.identity;
    }

    public void DestroyWeapon()
    {
        try
        {
            // Hand meshes are destroyed separately because PositionParts may have moved them out
            // from under this object.
            if(LeftHandMesh)
                Destroy(LeftHandMesh);
            if(RightHandMesh)
                Destroy(RightHandMesh);
            Destroy(this.gameObject);
        }
        catch { }
    }

    public void FillAttackData(AttackData attackData)
    {
        attackData.Weapon = m_weaponHelper.WeaponType;
        attackData.forceOfAttack = m_weaponHelper.ForceOfAttack;
        attackData.pushForce = m_weaponHelper.CritPushForce;
        attackData.SetCriticalValue(m_weaponHelper.CritProbability);
        attackData.criticalFactor = m_weaponHelper.CritDamageFactor;
        attackData.maxDamageDistance = m_weaponHelper.DamageMaxDistance;
        attackData.damageFactorForLongDistance = m_weaponHelper.CritDamageFactorLongDistance;
    }

    public void ShowMesh(bool b)
    {
        // Only the hiding case does anything: false hides the out particle, and true leaves every
        // object as it is.
        if (!b && m_outParticle != null)
        {
            m_outParticle.SetActive(false);
        }
    }
}
