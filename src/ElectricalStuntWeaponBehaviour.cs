/*
 * A ColliderWeaponBehaviour variant whose Attack opens the hit window without calling the base
 * Attack. Ammo is spent on the first qualifying hit of each attack rather than on the swing.
 * Qualifying hits can play a hit sound and a delayed hit particle, and hits that deal damage shake
 * the owner's camera and rumble the joystick.
 */
using UnityEngine;

public class ElectricalStuntWeaponBehaviour : ColliderWeaponBehaviour
{
    private int m_attackColliderTurnOnTween = -1;
    public bool m_attackAlreadyHitSomething = false;

    protected override void Start()
    {
        base.Start();
    }



    public override void Attack(Vector3? endPosition = null)
    {
        // This is reset for each attack, so the next attack charges ammo again on its first hit.
        m_attackAlreadyHitSomething = false;

        gameObject.SetActive(true);
        ShootCollider.SetActive(true);
        m_timer = 0;
        m_runTimer = true;
        // Falls back to this transform so that IsInLineOfSight has a ray origin.
        if(weaponTip == null) {
            weaponTip = transform;
        }
        
        ShootCollider.SetActive(true);

    }

    protected override void OnTriggerEnter(Collider collider) 
    {
        if (!IsTarget(collider.transform) || !IsInLineOfSight(collider)) {
            return;
        }
        
        if(customHitParticle != null)
        {
            TurnHitParticlesOn();
        }
        
        if(!m_attackAlreadyHitSomething) {
            m_weaponBase.DecreaseAmmoOnShoot();
            m_attackAlreadyHitSomething = true;
        }
        if (CheckIfMakesDamage(collider.transform)) {
            m_owner.GetComponentInParent<PlayerController>().RequestCameraShake();
            RequestJoystickRumble();
        }
    }

    public void TurnHitParticlesOn()
    {
        SFXManagerProxy.Instance.PlaySFXWithLocation("StunnerSFXHitConfirm",ShootCollider, 1, false, 1, null);
        // The particle object is enabled only after startTime seconds, through a 0-to-1 LeanTween
        // whose value is ignored; nothing here turns it off again.
        LeanTween.value(this.gameObject, 0f, 1f, startTime).setOnComplete(()=>{    customHitParticle.SetActive(true); }
        );
    }
}
