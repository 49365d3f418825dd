/*
 * Sets the NavMeshAgent's speed from the controller's configured animation floats, fires the
 * matching animation, and zeroes the speed while the controller is paused.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

public class HumanoidEnemyMove : MonoBehaviour
{
    Animator anim;
    private NavMeshAgent navMeshAgent;
    EnemyController m_enemyController;

    void Awake()
    {
        anim = GetComponent<Animator>();
        m_enemyController = GetComponent<EnemyController>();
        navMeshAgent = GetComponent<NavMeshAgent>();
        // The agent starts at speed 0, so the enemy stays put until Walk or Run is called.
        navMeshAgent.speed = 0f;
        // Needs an EnemyController on the same object; OnDestroy removes this subscription.
        m_enemyController.OnPause += OnPause;
        speedBeforePause = navMeshAgent.speed;
    }

    void SetSpeed(float newSpeed)
    {
        navMeshAgent.speed = newSpeed;
    }

    public void StopMovement()
    {
        SetSpeed(0f);
        m_enemyController.TriggerAnimation(EnemyController.EnemyAnimations.Stop);
    }

    public void Walk()
    {
        SetSpeed(m_enemyController.GetFloatValue(EnemyController.EnemyAnimations.Walk));
        m_enemyController.TriggerAnimation(EnemyController.EnemyAnimations.Walk);
    }

    public void Run()
    {
        m_enemyController.TriggerAnimation(EnemyController.EnemyAnimations.Run);
        SetSpeed(m_enemyController.GetFloatValue(EnemyController.EnemyAnimations.Run));
    }

    float speedBeforePause;

    /// <summary>
    /// The speed held at pause time is restored on unpause.
    /// </summary>
    private void OnPause(bool pause)
    {
        if (pause)
        {
            speedBeforePause = navMeshAgent.speed;
            navMeshAgent.speed = 0f;
            return;
        }
        navMeshAgent.speed = speedBeforePause;
    }

    private void OnDestroy()
    {
        m_enemyController.OnPause -= OnPause;
    }
}
