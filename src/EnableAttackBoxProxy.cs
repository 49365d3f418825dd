/*
 * Forwards attack start and stop calls to FireWeaponBehaviour components: the single m_attackBase,
 * one entry of m_attackBases picked by index, or every entry at once.
 */
using UnityEngine;

public class EnableAttackBoxProxy : MonoBehaviour
{
    public FireWeaponBehaviour m_attackBase;
    [Tooltip("Use only for custom enemies with multiples attacks")]
    public FireWeaponBehaviour[] m_attackBases;

    public void TurnOnAttackCollision()
    {
        m_attackBase?.Attack();
    }

    public void TurnOnAttackCollisionFromIndex(int index)
    {
        m_attackBases[index]?.Attack();
    }

    public void TurnOffAttackCollision()
    {
        m_attackBase?.StopAttack();
    }

    public void TurnOffAttackCollisionFromIndex(int index)
    {
        m_attackBases[index]?.StopAttack();
    }

    /// <summary>
    /// Stops every entry of m_attackBases; an unset or empty array does nothing, and m_attackBase
    /// is left untouched.
    /// </summary>
    public void TurnOffAllAttacks()
    {
        if(m_attackBases == null || m_attackBases.Length == 0)
        {
            return;
        }

        for(int i =0; i < m_attackBases.Length; i++)
        {
            m_attackBases[i].StopAttack();
        }
    }
}
