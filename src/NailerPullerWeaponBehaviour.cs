/*
 * A ColliderWeaponBehaviour variant whose Attack opens the hit window with no base Attack and no
 * ammo cost. Target hits that pass the line-of-sight check and deal damage shake the owner's
 * camera and rumble the joystick.
 */
using UnityEngine;

public class NailerPullerWeaponBehaviour : ColliderWeaponBehaviour
{
    private int m_attackColliderTurnOnTween = -1;
    public string hit_SFXId = "crowbar_hit";


    public override void Attack(Vector3? endPosition = null)
    {
        gameObject.SetActive(true);
        ShootCollider.SetActive(true);
        m_timer = 0;
        m_runTimer = true;
        // With no tip set, the parent transform becomes the ray origin for the line-of-sight
        // check.
        if(weaponTip == null) {
            weaponTip = transform.parent;
        }
        
        ShootCollider.SetActive(true);
    }

    protected override void OnTriggerEnter(Collider collider) 
    {
        if (!IsTarget(collider.transform) || !IsInLineOfSight(collider)) {
            return;
        }
        if (CheckIfMakesDamage(collider.transform)) {
            m_owner.GetComponentInParent<PlayerController>().RequestCameraShake();
            RequestJoystickRumble();
        }
    }

}
