/*
 * Holds a chosen external puzzle-data UID and outputs it as a PuzzleDataPort for connected nodes.
 * Each connection, disconnection, selection change and node removal updates the connector's record
 * of which node uses which external data, keyed by the uid of the node on the other end. The
 * stored string is the only state; GetValue builds a fresh port from it on every read.
 */
using FlowDirector.Ports;
using UnityEngine;
using XNode;
using FlowDirector.Graph;
using FlowDirector.Nodes.Internal;

namespace FlowDirector.Nodes.Variables{
  [Node.NodeTint("#9effa3")]
  public class ExternalPuzzleVariableSelection : FD_BaseNode { 
    
    [HideInInspector]
    public string dataSelected = string.Empty;
    
    [Node.Output(ShowBackingValue.Never,dynamicPortList = false)]
    public PuzzleDataPort DataSelected;

    protected override void Init()
      {
        base.Init();
      }


      public override object GetValue(XNode.NodePort port)
      {
      switch (port.fieldName){
        case "DataSelected":
          return new PuzzleDataPort(){dataUID = dataSelected};
      }
      
      
      return null;
      }

      public override void OnCreateConnection(XNode.NodePort from, XNode.NodePort to)
      {
        base.OnCreateConnection(from, to);
        UpdateExternalPuzzleDataUsedByNode( dataSelected,to.node.uid);
      }

      public override void OnRemoveConnection(XNode.NodePort from, XNode.NodePort to)
      {
        UpdateExternalPuzzleDataUsedByNode( null,to.node.uid);
      }

      public void UpdateSelection(string newpuzzleDataSelection)
      {
        dataSelected = newpuzzleDataSelection;
      
        // This call records the selection against this node's own uid through
        // UpdatePuzzleDataUsedByNode.
        UpdatePuzzleDataUsedByNode(dataSelected);

        
        foreach (var baseNode in GetPort("DataSelected").GetConnections())
        {
          
          var node = baseNode.node;
          // An empty selection is passed as null, the same value used when a connection is
          // removed.
          if (string.IsNullOrEmpty(dataSelected))
          {
            UpdateExternalPuzzleDataUsedByNode(  null,node.uid);
            
          }
          else
          {
            UpdateExternalPuzzleDataUsedByNode(  dataSelected,node.uid);
          }
        }
      }

      public override void OnRemoveNode()
      {
        // Clears this node's own record before clearing the record of each node still connected.
        UpdateExternalPuzzleDataUsedByNode(  null);

        foreach (var baseNode in GetPort("DataSelected").GetConnections())
        {
          
          var node = baseNode.node;
          
          UpdateExternalPuzzleDataUsedByNode(  null,node.uid);
      
        }
      }
  }
}
