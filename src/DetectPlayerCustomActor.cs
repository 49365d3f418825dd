/*
 * On an "Input" packet, this builds an "OnDetected" reply and hooks it to the detector's
 * callbacks. With edgeCaseFix the reply is sent once, on the first enter. Without it, the reply is
 * sent on every stay callback.
 */
using UnityEngine;

public class DetectPlayerCustomActor : SceneActorEvent
{
    public DetectLaps detector;
    private FlowDirector.Nodes.Custom.DetectPlayerCustomNode.Packet returnPacket;
    public bool edgeCaseFix;
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        returnPacket = null;
        detector = null;
    }

    void Start()
    {
    }

    public override void EventFromDirector(object payload)
    {
	    var myPayload = payload as FlowDirector.Nodes.Custom.DetectPlayerCustomNode.Packet;
    
	    if (myPayload != null && myPayload.portName == "Input") 
	    { 

            returnPacket = new FlowDirector.Nodes.Custom.DetectPlayerCustomNode.Packet();		
            returnPacket.nodeID = myPayload.nodeID ;	
            returnPacket.portName = myPayload.portName ;	
            returnPacket.data = myPayload.data ;	
            // This overwrites the port name copied two lines above, so the reply always targets
            // OnDetected.
            returnPacket.portName = "OnDetected";

            if(edgeCaseFix)
            {
                // The handler removes itself after sending, so later enters send nothing until
                // another Input arrives.
                detector.onEnter = (lap) => {SendEvent(returnPacket); detector.onEnter = null; return;};
            }
            else
            {
                // This fires for every stay callback, so one Input can produce many OnDetected
                // replies.
                detector.onStay = (lap) => {SendEvent(returnPacket);};
            }
        }
    }
}
