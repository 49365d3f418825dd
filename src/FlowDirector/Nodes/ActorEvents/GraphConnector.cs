/*
 * Declares no ports or members of its own; it only runs the base initialization.
 */
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.ActorEvents
{
    public class GraphConnector : FD_BaseNode
    {
        protected override void Init()
        {
            base.Init();
        }
    }
}
