/*
 * A variant of BoxAttack that pushes the hit player sideways as well as damaging them. Unlike the
 * base class, it does no invulnerability check and stays active after a hit.
 */
using UnityEngine;

public class BoxAttackWithImpulse : BoxAttack
{
    public Side side;
    public float force;

    public enum Side
    {
        Left,
        Right
    }

    public override void OnTriggerEnter(Collider other)
    {
        Debug.Log($"on trigger enter, other: {other.name}", other);
        if (other.tag == m_whatCanHit.ToString() && other.CompareTag(m_whatCanHit.ToString()))
        {
            if(m_whatCanHit == WhatCanHit.Player)
            { 
                bool hasKilled = false;

                AttackData data = BuildAttackInfo();
                data.isGrabAttack = isGrabAttack;

                // Left pushes along the hitbox's negative local right axis, Right along the
                // positive one. With force 5 the impulse is 5 units long along that axis.
                Vector3 dir = side == Side.Left ? -gameObject.transform.right : gameObject.transform.right;

                other.GetComponent<PlayerController>().ReceiveDamageWithImpulse(data, dir*force, out hasKilled);

                if (hasKilled)
                {
                    this.owner.GotAKill();
                }
                return;
            }

            // Enemy hits use the plain AttackData, without the trap flag the base class sets.
            if(m_whatCanHit == WhatCanHit.Enemy)
            {
                AttackData data = BuildAttackInfo();

                other.gameObject.GetComponent<EnemyBrain>().ReceiveDamage(data);
            }
        }
    }
}
