/*
 * Carries one hit's parameters from a weapon to whoever receives it: base damage, push force,
 * attacker, weapon type, and the tuning for distance falloff and critical hits. Whether the hit is
 * critical is rolled by CalculateIfCriticalHit or SetCriticalValue and then cached.
 * GetDamageByDistance and IsStrongHit therefore agree for the same hit until it is rolled again.
 * Callers must set Damage, because the constructor leaves it at 0.
 */
using UnityEngine;


/// <summary>
/// This data is taked in the weapons when attack the player or enemies, 
/// can be usefull to add particles and other features
/// </summary>
public class AttackData
{

    public bool isGrabAttack;

    public GameObject Attacker;
    public WeaponType Weapon;

    public float Damage = 10;
    public float pushForce = 100;

    [Tooltip("Distancia a la que el arma hace máximo daño")]
    public float maxDamageDistance = 2;
    [Tooltip("Cuanto disminuye en % el daño más allá de la distancia máxima")]
    public float damageFactorForLongDistance = 0.5f;

    // Critical hit chance
    [Tooltip("Que tan probable es que sea ataque critico")]
    public float criticalProbability = 0.1f;

    [Tooltip("Que tanto mas fuerte hará daño el ataque")]
    public float criticalFactor = 1;

    public ForceOfAttack forceOfAttack;

    /// <summary>
    /// Cached result of the last roll. It stays false until CalculateIfCriticalHit runs, so a fresh
    /// instance is never critical.
    /// </summary>
    private bool criticalHit;

    public bool isTrap = false;

    /// <summary>
    /// Field initializers run before this body, so Damage's initializer value of 10 is replaced by
    /// 0 here. pushForce, the distance values and the critical values keep their initializer
    /// values.
    /// </summary>
    public AttackData()
    {
        Damage = 0;
        Attacker = null;
        Weapon = WeaponType.OneHanded;
    }

    public void SetCriticalValue(float value)
    {
        criticalProbability = value;
        // Changing the probability re-rolls at once and replaces any earlier critical result.
        CalculateIfCriticalHit();
    }

    /// <summary>
    /// Take Damage 10, criticalFactor 1, no critical and maxDamageDistance 2. A distance of 1.5
    /// returns 10, and a distance of 3 returns 10 * 1 * 0.5 = 5. A distance of exactly 2 still
    /// counts as close range.
    /// </summary>
    public float GetDamageByDistance(float distanceToTarget)
    {
        if (distanceToTarget <= maxDamageDistance)
        {
            return Damage * GetCriticalFactor(); ;
        }
        else
        {
            return Damage * GetCriticalFactor() * damageFactorForLongDistance;
        }
    }

    private float GetCriticalFactor()
    {
        if (IsCriticalHit()) { return criticalFactor; } else { return 1; };
    }

    /// <summary>
    /// A critical hit is strong at any range. Otherwise only a Strong attack within
    /// maxDamageDistance, boundary included, is strong, and every other case returns false.
    /// </summary>
    public bool IsStrongHit(float distanceToTarget)
    {
        if (IsCriticalHit())
        {
            return true;
        }
        else if (forceOfAttack == ForceOfAttack.Strong)
        {
            if (distanceToTarget > maxDamageDistance)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
        return false;
    }

    public bool IsCriticalHit()
    {
        return criticalHit;
    }


    public void CalculateIfCriticalHit()
    {
        // The float Random.Range includes both ends. With the default 0.1, about one roll in ten
        // is critical, and a probability of 1 or more is always critical.
        if (Random.Range(0f, 1f) <= criticalProbability)
        {
            criticalHit = true;
        }
        else
        {
            criticalHit = false;

        }
    }
}
