/*
 * Schedules a blink on entering its state. It picks a rate of 0.8–1.5 blinks per second and sets
 * the deadline to now plus 1/rate. Once the deadline passes, it sets the "Blink" trigger on every
 * update that has no transition in progress.
 */
using UnityEngine;

public class PlayerSM_Blink : SceneLinkedSMB<PlayerController>
{
    private PlayerController m_playerController;

    private void OnDestroy()
    {
        m_Brain = null;
        m_playerController = null;
    }

    public override void OnStart(Animator animator)
    {
        m_playerController = m_Brain;
    }

    public float minBlinkRate = 0.8f, maxBlinkRate = 1.5f;
    private float newBlink = 1f;

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        float blinkRate = Random.Range(minBlinkRate, maxBlinkRate);
        // Example: a rate of 1.25 gives a deadline 0.8 s from now. The range gives 0.67–1.25 s.
        newBlink = Time.time + 1 / blinkRate;
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (Time.time >= newBlink)
        {
            // newBlink is not advanced here, so the trigger is set again each frame until the
            // state is left.
            animator.SetTrigger("Blink");
        }
    }
}
