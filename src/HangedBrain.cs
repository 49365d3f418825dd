/*
 * Enemy brain whose melee attack bases come from an inspector array and are returned by index; the
 * index must fall within the array's length.
 */
using UnityEngine;

public class HangedBrain : EnemyBrain
{
    public FireWeaponBehaviour[] meleeAttacksBases;

    public override FireWeaponBehaviour GetMeleeAttackBase(int index)
    {
        if (meleeAttacksBases == null)
        {
            Debug.LogWarning("Melee attack base not founded");
        }

        return meleeAttacksBases[index];
    }
}
