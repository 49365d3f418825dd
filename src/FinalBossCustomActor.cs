/*
 * Forwards the final boss node's commands to the attached listener. CrawlBack and BossDefeated
 * each call the listener's matching action. Every packet of the node's type is then echoed back
 * with its own port name, so the node fires the output of the same name.
 */
using UnityEngine;
public class FinalBossCustomActor : SceneActorEvent
{
    public FinalBossEnemyListener listener;
    private FlowDirector.Nodes.Custom.FinalBossCustomNode.Packet returnPacket;

    public override void OnDestroy()
    {
        base.OnDestroy();
        listener = null;
        returnPacket = null;
    }

    /* payload recieving and converting function 
     */
    public override void EventFromDirector(object payload)
    {
	    FlowDirector.Nodes.Custom.FinalBossCustomNode.Packet myPayload = 
            payload as FlowDirector.Nodes.Custom.FinalBossCustomNode.Packet;
    
	    if (myPayload != null) 
	    { 
            returnPacket = new FlowDirector.Nodes.Custom.FinalBossCustomNode.Packet();		
            returnPacket.nodeID = myPayload.nodeID ;	
            returnPacket.portName = myPayload.portName ;
            // Both checks read the incoming port name copied into returnPacket.
            if(returnPacket.portName == "CrawlBack")
            {
                Debug.Log("crawl back");
                CrawlBack();
            }
            if(returnPacket.portName == "BossDefeated")
            {
                FinalBossDefeated();
            }

            // This reply goes out for every received packet, including port names that match
            // neither check.
            SendReturnPackage();
        }
    }

    public void CrawlBack()
    {
        // A missing listener only logs a warning, and the reply is still sent afterwards.
        if (this.listener == null)
        {
            Debug.LogWarning("listener reference not added, please attach one");
            return;
        }
        this.listener.CrawlBack();
    }
    public void FinalBossDefeated()
    {
        this.listener.SetBossDead();
    }

    private void SendReturnPackage()
    {
        SendEvent(returnPacket);
    }
}
