/*
 * Compares two float inputs for exact equality and exposes the result in two ways: as a BOOL
 * DataValue on the value output, and as a flow branch. The value output recomputes the comparison
 * each time it is read, while an inputFlow event routes to TrueFlow or FalseFlow using the same
 * check.
 */
using System;

using FlowDirector.Data;

using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Basic{

public class BranchIfFloat : FD_BaseNode
  { 
    
    [Input(ShowBackingValue.Unconnected)] 
    public FlowPort inputFlow;

    // Inputs
    [Input(ShowBackingValue.Unconnected,dynamicPortList = false)] 
    public DataValue FloatInput;
    
    // Inputs
    [Input(ShowBackingValue.Unconnected,dynamicPortList = false)] 
    public DataValue FloatCompare;
    
    // bool output
    [Output] 
    public DataValue value;
    // Outputs
    [Output]
    public FlowPort TrueFlow;
    [Output]
    public FlowPort FalseFlow;


    // Use this for initialization
    protected override void Init(){
      base.Init();
    }
    
    public override object GetValue(NodePort port){

      if (string.Equals(port.fieldName, "value")){
        bool compareValue = CompareFloats();
        // A fresh DataValue is built on every read, so callers never share one instance.
        DataValue data = new DataValue(){type = DataType.BOOL};
        data.Set(compareValue);
        return data;
      }
      
      return null;
    }

    protected override void EventOnPortReceived(string nodePortName){

      switch (nodePortName)
      {  
        case "inputFlow":

          if (CompareFloats())
          {
            SendEventToNodePort("TrueFlow");
          }
          else
          {
            SendEventToNodePort("FalseFlow");
          }
          
          break;
      }
    }

    bool CompareFloats()
    {

      DataValue left = GetInputValue<DataValue>("FloatCompare");
      
      DataValue right = GetInputValue<DataValue>("FloatInput");

      if (left != null && right != null){
        // Equality is exact with no tolerance, so values that differ only by rounding take the
        // false branch.
        return left.Get<float>() == right.Get<float>();
      }
      else{
        // If either input is missing, an error naming the graph is logged and the result is false,
        // which also sends flow to FalseFlow.
        Debug.LogError(graph.name+ " value dont asign returning false by default");
        return false;
      }
      

    }
  }
}
