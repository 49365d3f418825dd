/*
 * Blinks a list of objects together with a LeanTween value on the component's own object: the
 * objects are hidden for the first half of each cycle and shown for the second, ping-ponging
 * without end when shouldLoop is set or loopCount times otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class TweenAnimationBlinkMultipleObjects : BaseTweenAnimation
{
    public List<GameObject> targetObjects;
    public float time = 0.1f;
    public int loopCount;
    void Start()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        targetObjects?.Clear();
        targetObjects = null;
    }

    public override void RunTween(string data = null)
    {
        LTDescr descr = LeanTween.value(m_ownGO, blink, 0f, 1f, time);
        descr.setOnComplete(()=> isTweening = false);
        if (shouldLoop)
        {
            descr.setLoopPingPong(-1);
        }
        else
        {
            descr.setLoopPingPong(loopCount);
        }
        
        currentTween = descr.id;
        isTweening = true;
    }

    public override void EndTween()
    {
        base.EndTween();
        // Ending always leaves every target active.
        foreach (var obj in targetObjects)
        {
            obj.SetActive(true);
        }
    }

    private void blink(float val, float ratio)
    {
        // The inverse of the single-object blink: here the first half hides the targets.
        if (ratio < 0.5f)
        {
            foreach (var obj in targetObjects)
            {
                obj.SetActive(false);
            }
        }
        else
        {
            foreach(var obj in targetObjects)
            {
                obj.SetActive(true);
            }
        }
    }
}
