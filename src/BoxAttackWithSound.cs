/*
 * Trigger-collider melee hitbox that plays a positioned sound and deals damage to whatever object
 * carries the tag named after m_whatCanHit. It begins inactive. The inherited Attack activates it
 * and StopAttack deactivates it, so OnTriggerEnter only fires during an attack window.
 */
using UnityEngine;

public class BoxAttackWithSound : FireWeaponBehaviour
{

    [SerializeField]
    private WeaponOwnerInterface owner = null;
    [SerializeField]
    private GameObject ownerGO = null;


    public bool isGrabAttack;

    private bool playerHit;

    [SerializeField]
    private string SFXId;

    // Start is called before the first frame update
    void Start()
    {
        // Character OWNER CONNECTION
        owner = ownerGO.GetComponent<WeaponOwnerInterface>();
        // Hidden right after the owner is resolved, so the hitbox only collides once Attack
        // reactivates it.
        gameObject.SetActive(false);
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

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == m_whatCanHit.ToString() && other.CompareTag(m_whatCanHit.ToString()))
        {
            // play SFX

            try
            {
                // Any exception from the sound call is swallowed, so a failed sound never stops
                // the damage below.
                SFXManagerProxy.Instance.PlaySFXWithLocation(SFXId, gameObject);

            }catch { }


            if (m_whatCanHit == WhatCanHit.Player)
            {
                bool actionAlreadyMade = false;
                AttackData attackData = BuildAttackInfo();
                attackData.isGrabAttack = isGrabAttack;
                // The grab flag is copied onto the data before delivery. When the receiver sets
                // the out flag, the owner is told through GotAKill.
                other.GetComponent<PlayerController>().ReceiveDamage(attackData, out actionAlreadyMade);

                if (actionAlreadyMade)
                {
                    owner.GotAKill();
                }
                
            }
            else if (m_whatCanHit == WhatCanHit.Enemy)
            {
                other.gameObject.GetComponent<EnemyBrain>().ReceiveDamage(BuildAttackInfo());
            }

        }
    }
}
