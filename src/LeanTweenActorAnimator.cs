/*
 * Runs every BaseTweenAnimation on its own GameObject when the director sends a LeanTweenAnimator
 * packet and reports back once all have finished. EventFromDirector starts the tweens and builds
 * the reply; Update, enabled only while waiting, polls isTweening and sends the reply when none is
 * still running.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class LeanTweenActorAnimator : SceneActorEvent
{

    private FlowDirector.Nodes.ActorController.LeanTweenAnimator.Packet returnPacket;
    private List<BaseTweenAnimation> tweenScripts = new List<BaseTweenAnimation>();
    private List<int> tweenIDs = new List<int>();

    public override void OnDestroy()
        {
        base.OnDestroy();
        tweenScripts?.Clear();
        tweenScripts = null;
        tweenIDs?.Clear();
        tweenIDs = null;
        returnPacket = null;
        }

    void Start()
    {
        tweenScripts = GetComponents<BaseTweenAnimation>().ToList();
        // Disabled until an event arrives so Update does not report an end before anything ran.
        enabled = false;
    }

    void Update()
    {
        foreach (var tweenScript in tweenScripts)
        {
            if (tweenScript.isTweening)
            {
                // Leaves the component enabled, so the check repeats next frame.
                return;
            }
        }

        foreach (var tweenScript in tweenScripts)
        {
            tweenScript.EndTween();
        }

        enabled = false;
        SendAnimationEndEvent();
    }

    void SendAnimationEndEvent()
    {
        SendEvent(returnPacket);
    }

    public override void EventFromDirector(object payload)
    {
        enabled = true;
        FlowDirector.Nodes.ActorController.LeanTweenAnimator.Packet packet = payload as FlowDirector.Nodes.ActorController.LeanTweenAnimator.Packet;
        if (packet != null)
        {
            foreach (var tweenScript in tweenScripts)
            {
                tweenScript.RunTween(packet.extraData);
            }

            returnPacket = new FlowDirector.Nodes.ActorController.LeanTweenAnimator.Packet();
            returnPacket.nodeID = packet.nodeID;

            // The reply's enableInput is set only when the request's InputEnabled() is false;
            // otherwise it keeps its default.
            if (packet.InputEnabled() == false)
            {
                returnPacket.enableInput = true;
            }
        }
    }
}
