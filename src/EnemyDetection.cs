/*
 * Holds the enemy's controller and brain, set through the two Setup overloads, and an
 * OnEnemyDetected callback that behaviours subscribe to.
 */
using System;
using UnityEngine;

public class EnemyDetection : MonoBehaviour
{
    protected EnemyController m_enemyController;
    protected EnemyBrain m_enemyBrain;
    public Action OnEnemyDetected;

    public void Setup(EnemyController enemyController)
    {
        m_enemyController = enemyController;
    }

    public void Setup(EnemyBrain enemyBrain)
    {
        m_enemyBrain = enemyBrain;
    }

    public virtual Vector3 GetLastDetectionPoint()
    {
        return transform.position;
    }
}
