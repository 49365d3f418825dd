/*
 * Passes a SpawnProjectile call on to each of the two referenced behaviours that is assigned.
 */
using UnityEngine;

public class SpawnProjectileProxy : MonoBehaviour
{
    public NPCRangeAttackbehaviour attackBehaviour;
    public EnemyBrain m_brainEnemy;

    public void SpawnProjectile()
    {
        attackBehaviour?.SpawnProjectile();
        m_brainEnemy?.SpawnProjectile();
    }
}
