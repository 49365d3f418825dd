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
  /// Reads and writes one shared puzzle value chosen through the puzzleData input.
  /// </summary>
  [Node.NodeTint("#94ffa9")]
  public class PuzzleVariable : FD_BaseNode { 
    
    /// <summary>
    /// Cached copy of the last value read or pushed; not saved with the graph.
    /// </summary>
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
    
    //what value is gonna set
    [Input(ShowBackingValue.Unconnected)]
    public DataValue setValue;


    // Outputs
    // -------------------------------------------------
    
    //outpunt to get values
    [Output]
    public DataValue get;
    
    //event that indicates that the value has been modified by THIS node
    [Output]
    public FlowPort OnValueChange;
    
    //output event that indicates that the data has been modified by EXTERNAL node or other node
    [Output]
    public FlowPort OnValueChangeExternal;
    // -------------------------------------------------

    protected override void Init(){
      base.Init();
    }
    public override object GetValue(NodePort port){



      switch(port.fieldName){
        case "get":
          PuzzleDataPort puzzleDataPort = GetInputValue<PuzzleDataPort>("puzzleData");
          
          if (puzzleDataPort != null){
            // Reads fresh from the connector on each request; with no puzzleData connected, null
            // is returned.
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
          var dataToSet = GetInputValue<DataValue>("setValue");
          var puzzleDataToSet = GetInputValue<PuzzleDataPort>("puzzleData");
          if (puzzleDataToSet == null) break;
          // Only logs; the null value is still written.
          if (dataToSet == null) Debug.LogError("null value");
          PuzzleDataSet(puzzleDataToSet.dataUID,dataToSet);
          // Fires only OnValueChange; OnValueChangeExternal is kept for changes coming from
          // outside.
          SendEventToNodePort("OnValueChange");
          break;
      }
    }

    public override void OnPuzzleDataChangeEvent(string otherDataUID, DataValue data){

      // Copies the incoming value so later edits to the caller's object do not reach the cache.
      PuzzleDataPort getData = GetInputValue<PuzzleDataPort>("puzzleData");
      if (getData == null)
        return;
      
      if(string.Equals(otherDataUID, getData.dataUID)){
        //we reference a diferent object
        Debug.Log("Externo:"+graph.name);
        this.tempData = new DataValue(data);
        SendEventToNodePort("OnValueChangeExternal");
      }
    }
  }
  
  
}
