/*
 * Steps a group of animators, in lockstep, to one frame of state "1" and freezes them there.
 */
using UnityEngine;

public class SetTheAnimatorsToTheSameNumberForTheAnimationTestThatImMakingRightNow : MonoBehaviour
{
    private int 
        fpsRef = 24;
    [SerializeField]
    Animator[] theAnimators;
    [SerializeField]
    int 
        currentFrameIndex;
    int
        frameCount;

    public void GoToFrame(string goToWhere)
    {

        // The frame total is taken once, from the first animator's current clip at 24 fps and
        // truncated. A 2.5 second clip gives 60.
        if (frameCount == 0)
        {
            float clipFrames = theAnimators[0].GetCurrentAnimatorStateInfo(0).length * fpsRef;
            frameCount = (int)clipFrames;
            Debug.Log(frameCount);
        }
        int targetVal = 0;
        // "GoTO" and any unknown string leave the index unchanged, but it is still reapplied.
        switch (goToWhere)
        {

            case "GoTO": 
                break;
            case "PrevFrame":
                targetVal = -1;
                break;
            case "Next Frame":
                targetVal = 1;
                break;


        }


        currentFrameIndex += targetVal;
        Debug.Log(currentFrameIndex);
        // Wraps both ways over 0..frameCount inclusive, so stepping back from 0 lands on the last
        // frame and forward past it returns to 0.
        currentFrameIndex = currentFrameIndex < 0 ? frameCount : currentFrameIndex;
        currentFrameIndex = currentFrameIndex > frameCount ? 0 : currentFrameIndex;


        // This gives normalized time in 0..1. For example, frame 30 of 60 plays from 0.5, and
        // speed 0 holds it there.
        float pos = (float)currentFrameIndex / (float)frameCount;
        foreach (Animator anim in theAnimators)
        {
            anim.speed = 0;
            anim.Play("1", 0, pos);
        }
    }

}
