/*
 * Delays a flow event. Each inputEvent starts a LeanTween value tween on the node's gameObject
 * that lasts Seconds, and the tween's completion callback fires outputEvent. Each input gets its
 * own tween, so several inputs inside the delay each produce their own later output.
 */
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;
using FlowDirector.Ports;
using UnityEngine;
using XNode;
namespace FlowDirector.Nodes.Time
{
    [NodeTint("#f3ffcf")]
    public class AddDelay : FD_BaseNode
    {
        public float Seconds;
        [Input] public FlowPort inputEvent;
        [Output] public FlowPort outputEvent;

        protected override void Init()
        {
            base.Init();
        }

        public override object GetValue(NodePort port)
        {
            return null;
        }

        protected override void EventOnPortReceived(string nodePortName)
        {
            switch (nodePortName)
            {
                case nameof(inputEvent):
                    // The tween animates no property; it acts only as a timer whose completion
                    // callback sends the event.
                    LeanTween.value(gameObject, 0f, 1, Seconds).setOnComplete(() =>
                    {                     
                        SendEventToNodePort(nameof(outputEvent));                       
                    });
                    break;
            }
        }
    }
}
