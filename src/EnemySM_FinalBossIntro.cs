/*
 * Intro state that waits like EnemySM_Wait and, on entering, also reports combat as started to the
 * brain.
 */
using UnityEngine;

public class EnemySM_FinalBossIntro : EnemySM_Wait
{
    public override void OnStart(Animator animator)
    {
        base.OnStart(animator);
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateEnter(animator, stateInfo, layerIndex);
        m_Brain.InformCombatStarted();
    }

    private void OnDestroy()
    {
        m_Brain = null;
    }
}
