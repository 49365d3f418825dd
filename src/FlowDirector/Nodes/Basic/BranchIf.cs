/*
 * Routes an incoming flow event to TrueFlow or FalseFlow depending on every value connected to
 * BoolSelector. When inputFlow fires, all connected DataValues are read and combined with a
 * logical AND, so the true branch is taken only if each one reads as true.
 */
using System;
using UnityEngine;
using XNode;
using FlowDirector.Graph;
using FlowDirector.Data;
using FlowDirector.Nodes.Internal;

namespace FlowDirector.Nodes.Basic{

  
  [Node.NodeTint("#ff9ee2")]
  public class BranchIf : FD_BaseNode { 
    
    [Input(ShowBackingValue.Unconnected)] 
    public FlowPort inputFlow;

    // Inputs
    [Input(ShowBackingValue.Unconnected,dynamicPortList = false)] 
    public DataValue BoolSelector;

    // Outputs
    [Output]
    public FlowPort TrueFlow;
    [Output]
    public FlowPort FalseFlow;


    // Use this for initialization
    protected override void Init(){
      base.Init();
    }
    
    //doesnt return anything
    public override object GetValue(NodePort port){
      return null;
    }

    protected override void EventOnPortReceived(string nodePortName){
      
      
      switch (nodePortName)
      {  
        case "inputFlow":
          try{
            // With nothing connected, the empty fallback array yields no values, so canGetPort
            // stays true and the event goes to TrueFlow.
            DataValue[] dataValues = GetInputValues<DataValue>("BoolSelector",Array.Empty<DataValue>());
            

            bool canGetPort = true;

            foreach (DataValue data in dataValues){
              canGetPort = canGetPort && data.Get<bool>();
            }

            if (canGetPort){
              SendEventToNodePort("TrueFlow");
            }
            else{
              SendEventToNodePort("FalseFlow");
            }
          }
          catch (Exception){
            // Any exception while reading or converting a value, such as a null entry, sends the
            // flow down FalseFlow instead of stopping it.
            SendEventToNodePort("FalseFlow");
          }
          
          break;
      }
    }
  }
}
