/*
 * Shuts the enemy down when it enters its death state: collisions, movement and the nav agent are
 * turned off, combat is reported ended, and any glowing eye objects are hidden.
 */
using UnityEngine;
public class EnemySM_AtomicManDead : SceneLinkedSMB<EnemyBrain>
{
    private EnemyAnimationEventsProxy m_enemyAnimationEventsProxy;
    private AtomicManBrain atomicBrain;

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        atomicBrain = (AtomicManBrain) m_Brain;

        atomicBrain.DetectCollisions(false);
        atomicBrain.StopMovement(0f);
        atomicBrain.TurnNavAgent(false);
        atomicBrain.InformCombatEnded();

        m_enemyAnimationEventsProxy = atomicBrain.GetEnemyAnimationEventsProxy();
        // Subscribed on every enter and removed again in OnSLStatePreExit, so the hammer drop
        // animation event detaches the hammer only while this state is active.
        m_enemyAnimationEventsProxy.AtomicManDropHammerEvent += atomicBrain.DetachHammer;

        if (atomicBrain.glowingEyes != null && atomicBrain.glowingEyes.Length > 0)
        {
            foreach (var eye in atomicBrain.glowingEyes)
            {
                eye.SetActive(false);
            }
        }
    }

    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_enemyAnimationEventsProxy.AtomicManDropHammerEvent -= atomicBrain.DetachHammer;
    }

    private void OnDestroy()
    {
        m_enemyAnimationEventsProxy = null;
        atomicBrain = null;
    }
}
