/*
 * A trigger hitbox that damages whatever carries the tag named by m_whatCanHit. For a player it
 * builds AttackData, marks grab attacks, reports kills to the owner and switches itself off after
 * a normal hit. For an enemy it sends the data to EnemyBrain.
 */
using UnityEngine;

public class BoxAttack : FireWeaponBehaviour
{
    [SerializeField] public WeaponOwnerInterface owner;

    [SerializeField] private GameObject ownerGO;

    public bool isGrabAttack;

    private bool playerHit = false;

    public bool isTrap;

    public override void OnDestroy()
    {
        owner = null;
        ownerGO = null;
    }

    private void Start()
    {
        // The owner comes from ownerGO. The hitbox starts inactive until an attack turns it on.
        // The enum name is cached because tags are compared against it.
        owner = ownerGO.GetComponent<WeaponOwnerInterface>();
        gameObject.SetActive(false);
        m_whatCanHitString = m_whatCanHit.ToString();
    }
    
    public override void Attack(Vector3? endPosition = null)
    {
        base.Attack(endPosition);
        playerHit = false;
    }

    public override void StopAttack()
    {
        base.StopAttack();
    }

    public virtual void OnTriggerEnter(Collider other)
    {
        // This only works if the tag is spelled exactly like the WhatCanHit member name.
        if (other.CompareTag(m_whatCanHitString))
        {
            
            if(m_whatCanHit == WhatCanHit.Player)
            { 
                PlayerController player = other.GetComponent<PlayerController>();
                
                // Grab attacks land even on an invulnerable player.
                if(player.isInvulnerable && !isGrabAttack)
                    return;
                
                bool hasKilled = false;

                AttackData data = BuildAttackInfo();
                data.isGrabAttack = isGrabAttack;
                
                
          
                player.ReceiveDamage(data, out hasKilled);


                
                // A normal hit turns the hitbox off, so it deals at most one hit per activation. A
                // grab attack stays active.
                if (!isGrabAttack)
                {
                    gameObject.SetActive(false);
                }

                if(hasKilled)
                    owner?.GotAKill();

                return;
            }
            
            if(m_whatCanHit == WhatCanHit.Enemy)
            {

                AttackData data = BuildAttackInfo();
                data.isTrap = isTrap;

                other.gameObject.GetComponent<EnemyBrain>().ReceiveDamage(data);
            }
        }
    }
}
