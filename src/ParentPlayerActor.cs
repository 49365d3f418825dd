/*
 * Attaches the player to a chosen parent object, or detaches it, when the director asks. It can
 * make the player's Rigidbody kinematic while attached, and it always answers with the On-prefixed
 * port name.
 */
using FlowDirector.Nodes.Gameplay.Player;
using UnityEngine;

public class ParentPlayerActor : SceneActorEvent
{
    public GameObject parent;
    public GameObject player;
    public GameObject targetPosition;
    public bool useKinematic = false;
    private ParentPlayerNode.Packet returnPacket;

    public override void OnDestroy()
    {
        base.OnDestroy();
        this.parent = null;
        this.player = null;
        this.targetPosition = null;
        returnPacket = null;
    }

    public override void EventFromDirector(object payload)
    {
        var packet = payload as ParentPlayerNode.Packet;
        if (packet != null)
        {
            returnPacket = new ParentPlayerNode.Packet();
            returnPacket.nodeID = packet.nodeID;
            returnPacket.portName = packet.portName;
            returnPacket.data = packet.data;
            if (returnPacket.portName == "Parent")
            {
                // Moving first and then parenting keeps the snapped world position, because
                // assigning transform.parent preserves world position.
                player.transform.position = targetPosition.transform.position;
                player.transform.parent = parent.transform;
                if (useKinematic)
                {
                    player.GetComponent<Rigidbody>().isKinematic = true;
                }
            }

            if (returnPacket.portName == "Unparent")
            {
                if (useKinematic)
                {
                    player.GetComponent<Rigidbody>().isKinematic = false;
                }
                
                player.transform.parent = null;
            }
            // Every portName gets the prefix, so Parent becomes OnParent and Unparent becomes
            // OnUnparent; any other name is also echoed with "On" in front.
            returnPacket.portName = "On" + returnPacket.portName;
            SendEvent(returnPacket);
        }
    }
}
