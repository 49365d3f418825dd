/*
 * Stores a selected puzzle-data UID and exposes it on the Get output as a PuzzleDataPort, so a
 * node can read the selection without a separate selection node. Usage is recorded only under this
 * node's own uid, since the node tracks no connections.
 */
using FlowDirector.Ports;
using UnityEngine;
using XNode;
using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;

namespace FlowDirector.Nodes.Variables{
  
  [Node.NodeTint("#bfffd4")]
  public class QuickPuzzleVariableSelection : FD_BaseNode { 
    
    [HideInInspector]
    public string dataSelected = string.Empty;
    
    //its an output because we wont want someone to set us information
    //only get it , and we dont need an event because is assumed its static information
    [Node.Output(ShowBackingValue.Never,dynamicPortList = false)]
    public FlowDirector.Data.DataValue Get;
    
    protected override void Init(){
      base.Init();
    }


    public override object GetValue(XNode.NodePort port){
      switch (port.fieldName){
        case "Get":
          return new FlowDirector.Ports.PuzzleDataPort(){dataUID = dataSelected};
      }
      
      
      return null;
    }

    public void UpdateSelection(string newpuzzleDataSelection)
    {
      dataSelected = newpuzzleDataSelection;
      
      UpdatePuzzleDataUsedByNode(dataSelected);

      if (string.IsNullOrEmpty(dataSelected))
      {
        // An empty selection is passed as null instead of the empty string.
        UpdatePuzzleDataUsedByNode(  null,uid);
            
      }
      else
      {
        UpdatePuzzleDataUsedByNode(  dataSelected,uid);
      }
    }

    public override void OnRemoveNode()
    {
      UpdatePuzzleDataUsedByNode(  null);

      NodePort portToLook = GetPort("DataSelected");

      UpdatePuzzleDataUsedByNode(  null,uid);
    }
      
    public override void OnCloneNodeReady()
    {
      base.OnCloneNodeReady();
      // Re-applies the stored selection so a cloned node registers its own uid as the user of that
      // data.
      UpdateSelection(dataSelected);
    }
  }
}
