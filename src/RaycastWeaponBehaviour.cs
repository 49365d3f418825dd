/*
 * A hitscan weapon. Each Attack runs the base attack, spends ammo, then casts one ray forward from
 * the weapon tip; on the first hit within AttackRange it applies damage and plays a hit particle
 * at the hit point.
 */
using UnityEngine;

public class RaycastWeaponBehaviour : FireWeaponBehaviour
{
    [Tooltip("Cuanto más atras del punto original debe partir el disparo (ej para evitar que traspase enemigos muy ceranos)")]
    public float raycastOffset = 0.5f;

    public override void Attack(Vector3? endPosition = null)
    {
        base.Attack(endPosition);
        m_weaponBase.DecreaseAmmoOnShoot();
        GenerateRay();
    }

    private void GenerateRay()
    {
        RaycastHit hit;
        // AttackRange is measured from this shifted start. With raycastOffset 0.5 and a range of
        // 10, the ray reaches only 9.5 units beyond the tip.
        Vector3 rayStart = weaponTip.position - weaponTip.forward * raycastOffset;
        Ray ray = new Ray(rayStart, weaponTip.forward);

        Debug.DrawRay(rayStart, ray.direction * m_weaponBase.AttackRange, Color.green, 10f);

        LayerMask mask = GetLayerMask();

        if(Physics.Raycast(ray, out hit, m_weaponBase.AttackRange, mask))
        {
            CheckIfMakesDamage(hit.transform);
            PlayHitParticle(hit.point); 
        }
    }
}
