/*
 * When UnlockTrophy fires, wraps the configured trophy definition in a TrophyManager packet, sends
 * it to the game, then continues the flow through OutputFlow.
 */
using UnityEngine;
using XNode;

namespace FlowDirector.Nodes.Trophy{
  
  
  
  [Node.NodeTint("#00E6FF")]
  public class TrophyTrigger : FlowDirector.Nodes.Internal.FD_BaseNode{
 
    // Inputs
    // -------------------------------------------------

    [Input(ShowBackingValue.Unconnected)] 
    public FlowPort UnlockTrophy;

    public TrophiesSO.TrophyDefinition trophy;
    
    // Outputs
    // -------------------------------------------------
    [Output]
    public FlowPort OutputFlow;
    
    // -------------------------------------------------

    protected override void Init(){
      base.Init();

    }
    

    protected override void EventOnPortReceived(string nodePortName){

      if (string.Equals(nodePortName,"UnlockTrophy")){
        TrophyManager.Packet trophyPacket = new TrophyManager.Packet();
        trophyPacket.trophy = trophy;
        SendEventToGame(trophyPacket);
        // Flow continues right after the packet is handed to the game, without waiting for any
        // result.
        SendEventToNodePort("OutputFlow");
      }
      
      
    }
  }
}
