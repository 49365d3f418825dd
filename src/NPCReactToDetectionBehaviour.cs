/*
 * Reaction when the enemy notices its target. It stops, plays ReactToDetection, and tweens its yaw
 * toward the target, raising PlayerAlmostDetected when the tween completes. Separately, after
 * reactionTime seconds it raises Rest. Exit cancels any tween running on the object.
 */
using UnityEngine;
using static EnemyController;

public class NPCReactToDetectionBehaviour : NPCStandardBehavior
{
    Transform m_target;

    [Tooltip("Tiempo de rotacion máximo para alcanzar el angulo deseado (180° es el maximo de duracion)")]
    public float rotationTime = 1.0f;
    /// <summary>
    /// Measured from entry. After the default 2 s, Rest is sent on every update while the state
    /// lasts.
    /// </summary>
    public float reactionTime = 2.0f;
    float m_timer;

    public override void OnEnter()
    {
        m_enemyMove.StopMovement();
        m_target = m_enemyStats.CurrentTarget.transform;
        m_timer = 0f;

        m_enemyController.TriggerAnimation(EnemyAnimations.ReactToDetection, false);
        RotateTowardsPlayer();
    }

    public override void OnExit()
    {
        m_enemyController.UnTriggerAnimation(EnemyAnimations.ReactToDetection);
        LeanTween.cancel(gameObject);
    }

    public override void OnPlayerDetected()
    {
    }

    public override void OnSetup()
    {
    }

    public override void OnUpdate()
    {
        m_timer += Time.deltaTime;

        if(m_timer > reactionTime)
        {
            m_stateMachine.SendEvent(BehaviourEvents.Rest.ToString());
        }
    }

    void RotateTowardsPlayer()
    {
        if (m_target != null)
        {
            // Equal positions would give no look direction, so the enemy does not rotate and the
            // completion event never fires.
            if(m_target.position == this.transform.position)
            {
                return;
            }

            Vector3 direction = m_target.position - transform.position;
            Quaternion dirQuaternion = Quaternion.LookRotation(direction);
            Vector3 eulerTargetRotation = dirQuaternion.eulerAngles;

            float alpha = Vector3.Angle(this.transform.forward, direction);

            // Duration scales with the angle to turn. With rotationTime 1, a 90° turn takes 0.5 s
            // and a 180° turn takes the full second.
            LeanTween.rotateY(this.gameObject, eulerTargetRotation.y, rotationTime * alpha/180).setOnComplete(SendEvent);
        }
    }

    void PlayAnimation()
    {
        m_enemyController.TriggerAnimation(EnemyAnimations.Alerted, false);
    }

    void SendEvent()
    {
        m_stateMachine.SendEvent(BehaviourEvents.PlayerAlmostDetected.ToString());
    }
}
