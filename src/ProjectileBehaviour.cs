/*
 * Base class for projectiles that stores what it may hit, its damage, its owner and its particle
 * objects. CheckIfMakesDamage matches a receiver's tag against the target name and passes an
 * AttackData to the player or enemy controller. GetLayerMask turns the same setting into a physics
 * layer mask.
 */
using UnityEngine;

public class ProjectileBehaviour : MonoBehaviour
{
    /// <summary>
    /// Member names are also used as tag names in CheckIfMakesDamage, so renaming a member changes
    /// which tag gets matched.
    /// </summary>
    protected enum WhatCanHit
    {
        Player,
        Enemy
    }

    [SerializeField] protected WhatCanHit m_whatCanHit;

    [SerializeField] protected float m_damage = 100;

    /// <summary>
    /// This object is sent as the Attacker in every AttackData built by BuildAttackInfo.
    /// </summary>
    protected GameObject m_owner;

    public GameObject m_flyingParticle;
    public GameObject m_hitParticle;

    protected virtual void PlayOutParticle()
    {
        if (m_flyingParticle != null)
        {
            m_flyingParticle.SetActive(true);
        }
    }

    public virtual void PlayHitParticle(Vector3 m_hitPosition)
    {
        if (m_hitParticle != null)
        {
            // The hit particle is moved to the impact point before it is switched on.
            m_hitParticle.transform.position = m_hitPosition;
            m_hitParticle?.SetActive(true);
        }
    }

    protected virtual void TurnOfParticles()
    {
        if (m_hitParticle != null)
        {
            m_hitParticle.SetActive(false);
        }

        if (m_flyingParticle != null)
        {
            m_flyingParticle.SetActive(false);
        }
    }

    protected void CheckIfMakesDamage(Transform damageReceiver)
    {
        // Only a receiver whose tag equals the enum name, "Player" or "Enemy", takes damage.
        if (damageReceiver.tag == m_whatCanHit.ToString())
        {
            if (damageReceiver.CompareTag(m_whatCanHit.ToString()))
            {
                if (m_whatCanHit == WhatCanHit.Player)
                {
                    // The player's controller is looked up on the hit object itself. For enemies
                    // the lookup below also searches parent objects, so a collider on a child
                    // object can pass damage to its enemy.
                    damageReceiver.gameObject.GetComponent<PlayerController>()
                        .ReceiveDamage(BuildAttackInfo());
                }

                if (m_whatCanHit == WhatCanHit.Enemy)
                {
                    EnemyController _tmp =
                        damageReceiver.gameObject.GetComponentInParent<EnemyController>();
                    if (_tmp != null)
                    {
                        _tmp.ReceiveDamage(BuildAttackInfo());
                    }
                    else
                    {
                        Debug.Log("nope, enemy controller missing");
                    }
                }
            }
        }
    }

    protected LayerMask GetLayerMask()
    {
        // Default is the fallback layer. Example: with Enemy set, the mask becomes a single bit at
        // the index of the "Monster" layer.
        LayerMask _mask = 1 << LayerMask.NameToLayer("Default");
        if (m_whatCanHit == WhatCanHit.Enemy)
        {
            _mask = 1 << LayerMask.NameToLayer("Monster");
        }

        if (m_whatCanHit == WhatCanHit.Player)
        {
            _mask = 1 << LayerMask.NameToLayer("Player");
        }

        return _mask;
    }

    protected AttackData BuildAttackInfo()
    {
        // Each call builds a new AttackData from the current damage and owner.
        AttackData _data = new AttackData
        {
            Damage = m_damage, Attacker = m_owner
        };
        return _data;
    }
}
