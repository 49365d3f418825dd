/*
 * Trigger-based hit box. When a collider with the configured target tag enters and that target is
 * the player, it builds attack info and passes it to the PlayerController's ReceiveDamage. Enable
 * switches the detecting collider on or off.
 */
using UnityEngine;

public class PhantasmBoxAttack : FireWeaponBehaviour
{
    [SerializeField] private WeaponOwnerInterface owner;
    public Collider colliderDetector;
    private bool playerHit = false;

    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == m_whatCanHit.ToString())
        {
            if (other.CompareTag(m_whatCanHit.ToString()) && m_whatCanHit == FireWeaponBehaviour.WhatCanHit.Player)
            {
                bool hitResult = false;
                // The entering collider must carry a PlayerController, or GetComponent returns
                // null here.
                other.GetComponent<PlayerController>().ReceiveDamage(BuildAttackInfo(), out hitResult);
            }
        }
    }

    public void Enable(bool b)
    {
        colliderDetector.enabled = b;
    }
}
