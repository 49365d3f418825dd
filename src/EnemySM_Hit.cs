/*
 * Hit-reaction state. On enter it reports combat started and, when shouldAlign is set, aligns with
 * the attacker; if the brain allows it, it then slows the whole Animator and the brain's movement
 * for HitTime seconds before restoring both. Near the end of the layer-0 Hit state it sets EndHit,
 * and pausing freezes all of this.
 */
using UnityEngine;
using UnityEngine.AI;

public class EnemySM_Hit : SceneLinkedSMB<EnemyBrain>
{
    public bool shouldAlign = true;
    public float HitTime = 1f;

    public float movementSpeedMultiplier = 0.25f;
    [Tooltip("La velocidad por la que se multiplicará TODO el animator cuando se reciba un golpe")]
    public float animatorMultiplier = 0.2f;
    public float blendTime = 0.1f;

    private bool hit;
    private float timer;
    private EnemyStats m_enemyStats;
    private NavMeshAgent m_navAgent;
    private float m_multiplierCancel = 5f;
    private bool m_enemyPaused;
    private bool alreadySlowedDown;

    public override void OnStart(Animator animator)
    {
        m_enemyStats = m_Brain.GetEnemyStats();
        m_navAgent = m_Brain.GetNavMeshAgent();
    }

    private void OnDestroy()
    {
        m_enemyStats = null;
        m_navAgent = null;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        alreadySlowedDown = false;
        hit = true;
        m_Brain.InformCombatStarted();
        if (shouldAlign)
        {
            m_Brain.AlignRotationWithAttacker(false);
        }
    }

    private void SlowDownMovement(Animator animator)
    {
        // Reciprocal of the Animator slowdown, passed as MultiplierCancel; the default 0.2 gives
        // 5.
        m_multiplierCancel = 1 / animatorMultiplier;
        animator.SetFloat("MultiplierCancel", m_multiplierCancel);
        m_Brain.UpdateSpeedMultiplier(movementSpeedMultiplier);
        timer = 0f;
        animator.speed = animatorMultiplier;

    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (m_enemyPaused)
        {
            return;
        }
        timer += Time.deltaTime;
        // HitTime is measured on the timer that SlowDownMovement resets, so restoration comes
        // HitTime seconds after the slowdown; the restore repeats every later frame.
        if (timer >= HitTime)
        {
            animator.speed = 1;
            m_Brain.UpdateSpeedMultiplier(1f);
        }

        // The slowdown waits one eighth of a second and runs at most once per entry.
        if (m_Brain.allowSlowDown && timer >= 1 / 8f && !alreadySlowedDown)
        {
            alreadySlowedDown = true;
            SlowDownMovement(animator);
        }

        if (hit)
        {
            if (animator.GetCurrentAnimatorStateInfo(0).IsName("Hit"))
            {
                // The hit flag keeps EndHit from being set more than once per entry.
                if (animator.GetCurrentAnimatorStateInfo(0).normalizedTime > 0.95f)
                {
                    animator.SetTrigger("EndHit");
                    hit = false;
                    EndHit(animator);
                }
            }
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // Restores both speeds on the way out in case the state is left before HitTime runs out.
        animator.speed = 1;
        m_Brain.UpdateSpeedMultiplier(1f);
    }

    public void EndHit(Animator anim)
    {

    }

    public override void OnPause(bool pause)
    {
        m_enemyPaused = pause;
    }
}
