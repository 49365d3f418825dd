/*
 * Stores a selected puzzle-data UID and outputs it as a PuzzleDataPort that variable nodes read to
 * locate their data. It keeps the connector's record of which node uses which data in step with
 * its connections. A new connection records the selection for the connected node, and a removal
 * clears it. Changing the selection rewrites the record for this node and for every connected
 * node.
 */
using FlowDirector.Ports;
using UnityEngine;
using XNode;
using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;

namespace FlowDirector.Nodes.Variables{
  
  [Node.NodeTint("#bfffd4")]
  public class PuzzleVariableSelection : FD_BaseNode { 
    
    [HideInInspector]
    public string dataSelected = string.Empty;
    

    [Node.Output(ShowBackingValue.Never, dynamicPortList = false)]
    public FlowDirector.Ports.PuzzleDataPort DataSelected;

    protected override void Init()
      {
        base.Init();
      }


      public override object GetValue(XNode.NodePort port)
      {
      switch (port.fieldName){
        case "DataSelected":
          return new FlowDirector.Ports.PuzzleDataPort(){dataUID = dataSelected};
      }
      
      
      return null;
      }

      public override void OnCreateConnection(XNode.NodePort from, XNode.NodePort to)
      {
        base.OnCreateConnection(from, to);
        UpdatePuzzleDataUsedByNode( dataSelected,to.node.uid);
      }

      public override void OnRemoveConnection(XNode.NodePort from, XNode.NodePort to)
      {
        UpdatePuzzleDataUsedByNode( null,to.node.uid);
      }

      public void UpdateSelection(string newpuzzleDataSelection)
      {
        dataSelected = newpuzzleDataSelection;
      
        UpdatePuzzleDataUsedByNode(dataSelected);

        
        foreach (var baseNode in GetPort("DataSelected").GetConnections())
        {
          
          var node = baseNode.node;
          // An empty selection is passed as null, matching what a removed connection records.
          if (string.IsNullOrEmpty(dataSelected))
          {
            UpdatePuzzleDataUsedByNode(  null,node.uid);
            
          }
          else
          {
            UpdatePuzzleDataUsedByNode(  dataSelected,node.uid);
          }
        }
      }

      public override void OnRemoveNode()
      {
        UpdatePuzzleDataUsedByNode(  null);

        foreach (var baseNode in GetPort("DataSelected").GetConnections())
        {
          
          var node = baseNode.node;
          
          UpdatePuzzleDataUsedByNode(  null,node.uid);
      
        }
      }
      
      public override void OnCloneNodeReady()
      {
        base.OnCloneNodeReady();
        // Re-applying the stored selection registers it under the clone's uid and the uids of its
        // connected nodes.
        UpdateSelection(dataSelected);
      }
  }
}
