/*
 * Base MonoBehaviour for weapon hit logic. Start caches a WeaponBase on the same GameObject.
 * Attack activates the GameObject, falls back to its own transform as the tip, and resets the
 * particles before showing the outgoing one; StopAttack deactivates it again. Subclasses find
 * targets and call CheckIfMakesDamage, which filters by the tag named after m_whatCanHit and
 * passes an AttackData from BuildAttackInfo to the player or enemy receiver. The same enum drives
 * GetLayerMask, so scene tags and layers must line up with the values Player and Enemy.
 */
using UnityEngine;


/// <summary>
/// Inherit from this class to give 
/// attack capabilities to a weapon
/// </summary>
public class FireWeaponBehaviour : MonoBehaviour
{
    [SerializeField]
    protected float m_damage = 100;
    [SerializeField]
    protected Transform weaponTip;
    [SerializeField]
    protected float weaponTipOffset;
    protected WeaponBase m_weaponBase;
    protected string m_whatCanHitString = "";
    protected GameObject m_owner;

    [SerializeField]
    protected WhatCanHit m_whatCanHit;

    /// <summary>
    /// The value names double as tag strings through ToString, so renaming a value changes which
    /// tag can be hit.
    /// </summary>
    protected enum WhatCanHit
    {
        Player,
        Enemy
    }

    /// <summary>
    /// Drops the references this component holds when it is destroyed.
    /// </summary>
    public virtual void OnDestroy()
    {
        m_owner = null;
        m_weaponBase = null;
        weaponTip = null;
        m_whatCanHitString = null;
    }

    protected virtual void Start()
    {
        m_weaponBase = GetComponent < WeaponBase>();
    }

    public void SetOwner(GameObject owner)
    {
        m_owner = owner;
    }

    public Transform GetWeaponTip()
    {
        return weaponTip;
    }

    public virtual void Attack(Vector3? endPosition = null)
    {
        gameObject.SetActive(true);
        if (weaponTip == null)
        {
            weaponTip = transform;
        }
        
        // Both particles are switched off before the out particle is switched on, so it goes from
        // inactive to active on every attack.
        TurnOfParticles();
        PlayOutParticle();
    }

    public virtual void InterruptAttack()
    {
        
    }

    public virtual void StopAttack()
    {
        gameObject.SetActive(false);
    }

    protected virtual void PlayOutParticle()
    {
        if (m_weaponBase == null)
            return;

        if (m_weaponBase.m_outParticle != null)
        {
            m_weaponBase.m_outParticle.SetActive(true);
        }
    }

    /// <summary>
    /// Needs the m_weaponBase found in Start. It moves the hit particle to the given point before
    /// activating it.
    /// </summary>
    public virtual void PlayHitParticle(Vector3 m_hitPosition)
    {
        if (m_weaponBase.m_hitParticle != null)
        {
            m_weaponBase.m_hitParticle.transform.position = m_hitPosition;
            m_weaponBase.m_hitParticle?.SetActive(true);
        }
    }

    protected virtual void TurnOfParticles()
    {
        if (m_weaponBase == null)
            return;
        if (m_weaponBase.m_hitParticle != null)
        {
            m_weaponBase.m_hitParticle.SetActive(false);
        }
        if (m_weaponBase.m_outParticle != null)
        {
            m_weaponBase.m_outParticle.SetActive(false);
        }
    }

    /// <summary>
    /// Returns true once a receiver has taken the damage. For enemies, an EnemyBrain on the object
    /// or its parents takes priority. The EnemyController is tried only when no brain exists, so
    /// one call damages at most one component.
    /// </summary>
    protected bool CheckIfMakesDamage(Transform damageReceiver)
    {
        if (damageReceiver.tag == m_whatCanHit.ToString() && damageReceiver.CompareTag(m_whatCanHit.ToString()))
        {
            if (m_whatCanHit == WhatCanHit.Player)
            {
                damageReceiver.gameObject.GetComponent<PlayerController>().ReceiveDamage(BuildAttackInfo());
                return true;
            }
            else if (m_whatCanHit == WhatCanHit.Enemy)
            {
                EnemyController oldEnemyController= damageReceiver.gameObject.GetComponentInParent<EnemyController>();
                EnemyBrain enemyBrain = damageReceiver.gameObject.GetComponentInParent<EnemyBrain>();

                if (enemyBrain != null)
                {
                    enemyBrain.ReceiveDamage(BuildAttackInfo());
                    return true;
                }
                else
                {
                    Debug.Log("nope, enemy brain missing");
                }

                if (oldEnemyController != null)
                {
                    oldEnemyController.ReceiveDamage(BuildAttackInfo());
                    return true;
                }
                else
                {
                    Debug.Log("nope, enemy controller missing");
                }
            }

           
        }
        return false;
    }

    protected LayerMask GetLayerMask()
    {
        // Default is the fallback when neither enum value matches. Each branch builds a single-bit
        // mask: if Player were layer 8, the mask would be 1 << 8 = 256.
        LayerMask layerMask = 1 << LayerMask.NameToLayer("Default");

        if (m_whatCanHit == WhatCanHit.Enemy)
        {
            layerMask = 1 << LayerMask.NameToLayer("Monster");
        }
        if (m_whatCanHit == WhatCanHit.Player) {

            layerMask = 1 << LayerMask.NameToLayer("Player");
        }
        return layerMask;
    }

    /// <summary>
    /// Damage comes from m_damage. The attacker is the owner given to SetOwner or, failing that,
    /// the parent GameObject, so an unowned weapon needs a parent. The same instance is then handed
    /// to WeaponBase.FillAttackData when a WeaponBase was found.
    /// </summary>
    protected AttackData BuildAttackInfo()
    {
        AttackData newAttack = new AttackData();
        newAttack.Damage = m_damage;

        if (m_owner != null)
        {
            newAttack.Attacker = m_owner;
        }
        else
        {
            newAttack.Attacker = transform.parent.gameObject;
        }

        if (m_weaponBase != null)
        {
            m_weaponBase.FillAttackData(newAttack);
        }
        else
        {
            Debug.LogWarning("weapon base not founded");
        }
        return newAttack;
    }

    public void SetDamage(float damage)
    {
        m_damage = damage;
    }

    public virtual void GamePause(bool pause= true)
    {

    }
}
