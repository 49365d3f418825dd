/*
 * Receives a collider-check packet from its node and copies the node id and port name into a
 * return packet. It logs the port name and passes it to ProcessInput, which does nothing. A
 * collider staying inside the trigger is logged each physics step, and trigger exits are ignored.
 */
using FlowDirector.Nodes.ActorController;
using FlowDirector.Nodes.Custom;
using FlowDirector.Ports;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CheckForColliderActor : SceneActorEvent
{
    private CheckForColliderNode.Packet returnPacket;

    void Start()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();

        returnPacket = null;
    }

    public override void EventFromDirector(object payload)
    {
        var packet = payload as CheckForColliderNode.Packet;

        if (packet != null)
        {
            returnPacket = new CheckForColliderNode.Packet();
            returnPacket.nodeID = packet.nodeID;
            returnPacket.portName = packet.portName;
            Debug.Log(returnPacket.portName);
            ProcessInput(returnPacket.portName);
        }
    }

    public void ProcessInput(string doorName)
    {
    }

    private void OnTriggerStay(Collider other)
    {
        Debug.Log("COLLIDING!!!");
    }

    private void OnTriggerExit(Collider other)
    {
    }
}
