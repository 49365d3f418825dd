/*
 * Hit state that picks one of several hit animations on each entry and writes its index to the
 * LightHitIndex float.
 */
using UnityEngine;

public class EnemySM_HitMultiple : EnemySM_Hit
{
    public enum TypeOfLoop
    {
        Random,
        Round
    }

    public int hitAnimationsCount = 1;
    public TypeOfLoop typeOfLoop;

    private int m_currentHitIndex = 0;

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateEnter(animator, stateInfo, layerIndex);
        SelectHitAnimation(animator);
    }

    private void OnDestroy()
    {
        m_Brain = null;
    }

    private void SelectHitAnimation(Animator anim)
    {
        if (typeOfLoop == TypeOfLoop.Random)
        {
            // Integer Random.Range excludes the upper bound, giving 0 to hitAnimationsCount minus
            // one.
            m_currentHitIndex = Random.Range(0, hitAnimationsCount);
        }


        if (typeOfLoop == TypeOfLoop.Round)
        {
            // Increments before use and carries over between entries, so with 3 animations
            // successive entries give 1, 2, 0, 1.
            m_currentHitIndex++;

            if (m_currentHitIndex >= hitAnimationsCount)
            {
                m_currentHitIndex = 0;
            }
        }
        anim.SetFloat("LightHitIndex", m_currentHitIndex);
    }
}
