/*
 * Blink tween: a LeanTween value runs from 0 to 1 over time and shows objectToBlink for the first
 * half of each run and hides it for the second; EndTween then sets it to finalState.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class TweenAnimationBlink : BaseTweenAnimation
{
    [HideIf ("shouldLoop", true)] public int loopCount;
    public float time;
    public GameObject objectToBlink;
    public bool finalState;
    void Start()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        objectToBlink = null;
    }

    public override void RunTween(string data = null)
    {
        LTDescr descr = LeanTween.value(objectToBlink, blink, 0f, 1f, time);

        // With shouldLoop the tween repeats without end, otherwise loopCount times; isOneShot
        // makes each repeat start again from 0, while the other branch ping-pongs between 0 and 1.
        if (shouldLoop)
        {
            if (isOneShot)
            {
                descr.setLoopCount(-1);
            }
            else
            {
                descr.setLoopPingPong(-1);
            }
        }
        else
        {
            if (isOneShot)
            {
                descr.setLoopCount(loopCount);
            }
            else
            {
                descr.setLoopPingPong(loopCount);
            }
        }
        descr.setOnComplete(()=> isTweening = false);
        currentTween = descr.id;
        isTweening = true;
    }

    public override void EndTween()
    {
        base.EndTween();
        objectToBlink.SetActive(finalState);
    }

    private void blink(float val, float ratio)
    {
        // The switch point is half of the run, so a time of 0.4 shows the object for 0.2 seconds
        // and hides it for 0.2.
        if(ratio < 0.5)
            objectToBlink.SetActive(true);
        else
            objectToBlink.SetActive(false);
    }
}
