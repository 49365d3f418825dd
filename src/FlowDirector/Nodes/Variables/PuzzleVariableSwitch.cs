/*
 * Toggles a boolean puzzle value: when setEvent fires it reads the data named by the puzzleData
 * input, flips it, writes it back and fires OnValueSet. The getOriginal output reads the current
 * value through the connector on every request and caches it in tempData, which is not serialized.
 */
using System;
using FlowDirector.Nodes.Variables;
using UnityEngine;
using FlowDirector.Data;
using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;
using XNode;
using FlowDirector.Ports;

namespace FlowDirector.Nodes.Variables{
  /// <summary>
  /// Switch booleans
  /// </summary>
  [Node.NodeTint("#94ffa9")]
  public class PuzzleVariableSwitch : FD_BaseNode { 
    
    [System.NonSerialized]
    DataValue tempData;

    // Inputs
    // -------------------------------------------------

    //Path to set values
    [Input(ShowBackingValue.Unconnected,dynamicPortList = false)]
    public FlowDirector.Ports.PuzzleDataPort puzzleData;
    
    
    //sets a value for other port
    [Input(ShowBackingValue.Unconnected)]
    public FlowPort setEvent;
    

    // Outputs
    // -------------------------------------------------
    
    
    [Output]
    public DataValue getOriginal;
    
    
    //event that indicates that the value has been modified by THIS node
    [Output]
    public FlowPort OnValueSet;
    
    // -------------------------------------------------

    protected override void Init(){
      base.Init();
    }
    public override object GetValue(NodePort port){



      switch(port.fieldName){
        case "getOriginal":
          PuzzleDataPort puzzleDataPort = GetInputValue<PuzzleDataPort>("puzzleData");
          if (puzzleDataPort != null){
            tempData = PuzzleDataGet(puzzleDataPort.dataUID);
            return tempData;
          }
          break;
      }

      return null;
    }


    protected override void EventOnPortReceived(string nodePortName){
      
      switch(nodePortName){
        
        case "setEvent":
          // Does nothing if puzzleData is not connected or its source yields no value.
          var puzzleDataToSet = GetInputValue<PuzzleDataPort>("puzzleData");
          if (puzzleDataToSet == null) break;
          // The value is read fresh from the connector, so the toggle always starts from the
          // current stored state; a stored true becomes false and is written back.
          var dataToSet = PuzzleDataGet(puzzleDataToSet.dataUID);
          if (dataToSet == null) { Debug.LogError("null value"); break; }
          // A non-BOOL type is only logged; execution continues and Get<bool> is still attempted
          // on it.
          if(dataToSet.type != DataType.BOOL){
            Debug.LogError("This node only works with bools");
          }
          
          dataToSet.Set(!dataToSet.Get<bool>());

          // The same DataValue instance that was read and flipped is passed back to PuzzleDataSet.
          PuzzleDataSet(puzzleDataToSet.dataUID,dataToSet);
          SendEventToNodePort("OnValueSet");
          break;
      }
    }


  }
  
  
}
