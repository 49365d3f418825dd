/*
 * Plays an animator clip for a hintable: it plays from the start just before the action runs, or
 * jumps straight to its end when setup reports the hintable already initialized.
 */
using UnityEngine;

public class JumpscareAnimationActionable : MonoBehaviour, IHintableCustomBehaviour
{

    int maxTime = 1;
    [SerializeField] string clipID;
    [SerializeField] Animator animator;
    HintableBehaviour hintable;

    int layer;

    public void Setup(HintableBehaviour hint, bool initialized)
    {
        hintable = hint;
        if (initialized)
        {
            // Normalized time maxTime (1) on layer 0 shows the clip's final pose at once.
            animator.Play(clipID, layer, maxTime);
        }

    }

    public void TriggerAfterAction()
    {
    }

    public void TriggerBeforeAction()
    {
        animator.Play(clipID);
    }


}
