/*
 * A pass-through flow node: an event arriving on the inputFlow port is forwarded unchanged to the
 * outputEvents port, so the node only relays flow and computes no value.
 */
using UnityEngine;

using XNode;
using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;

namespace FlowDirector.Nodes.Basic{

  
  [Node.NodeTint("#ff9ee2")]
  public class BranchEvents : FD_BaseNode { 

    [Input(ShowBackingValue.Unconnected)] 
    public FlowPort inputFlow;
    // Outputs
    [Output] 
    public FlowPort outputEvents;

    public string ShowName;
    
    // Use this for initialization
    protected override void Init(){
      base.Init();
    }
    
    protected override void EventOnPortReceived(string nodePortName){
      if (nodePortName =="inputFlow"){
        SendEventToNodePort("outputEvents");
      }
    }
  }
}
