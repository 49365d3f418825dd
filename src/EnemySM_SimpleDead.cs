/*
 * On entering the death state, turns off the enemy's collisions, stops it at once, disables its
 * navigation agent and reports through its brain that combat has ended.
 */
using UnityEngine;

public class EnemySM_SimpleDead : SceneLinkedSMB <EnemyBrain>
{
    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        m_Brain.DetectCollisions(false);
        m_Brain.StopMovement(0f);
        m_Brain.TurnNavAgent(false);
        m_Brain.InformCombatEnded();
    }

    private void OnDestroy()
    {
        m_Brain = null;
    }
}
