/*
 * Drives a boss fight of four monsters for its director node. A Setup packet stores a return
 * packet copying the node's id, port and data, and turns all four monsters on; an Activate packet
 * only sets isActive. Once active, Update checks every frame until all four report dead. It then
 * sends the return packet on OnItemDrop, shows the key puzzle hint object and sets isCompleted so
 * this happens once.
 */
using FlowDirector.Nodes.ActorController;
using FlowDirector.Nodes.Custom;
using FlowDirector.Ports;
using UnityEngine;

public class AtomicManBossCustomActor : SceneActorEvent
{
    public PlayerController player;
    public EnemyStats monsterStats1;
    public EnemyStats monsterStats2;
    public EnemyStats monsterStats3;
    public EnemyStats monsterStats4;
    public GameObject itemDrop;
    public GameObject keyPuzzleHintable;

    private AtomicManBossCustomNode.Packet returnPacket;
    public bool isCompleted = false;
    public bool isActive = false;


    public override void OnDestroy()
    {
        base.OnDestroy();

        player = null;
        monsterStats1 = null;
        monsterStats2 = null;
        monsterStats3 = null;
        monsterStats4 = null;
        itemDrop = null;
        keyPuzzleHintable = null;
        returnPacket = null;
    }

    public override void EventFromDirector(object payload)
    {
        var packet = payload as AtomicManBossCustomNode.Packet;

        if (packet != null)
        {
            // Setup and Activate are checked separately; only Setup creates returnPacket, which
            // Update later reuses for its send.
            if (packet.portName == "Setup")
            {
                isActive = true;
                returnPacket = new AtomicManBossCustomNode.Packet();
                returnPacket.nodeID = packet.nodeID;
                returnPacket.portName = packet.portName;
                returnPacket.data = packet.data;

                monsterStats1.gameObject.SetActive(true);
                monsterStats2.gameObject.SetActive(true);
                monsterStats3.gameObject.SetActive(true);
                monsterStats4.gameObject.SetActive(true);
            }

            if (packet.portName == "Activate")
            {
                isActive = true;
              
            }
        }
    }

    void Update()
    {
        if (!isActive) return;
        if (isCompleted) return;
        if (monsterStats1.IsDead() && monsterStats2.IsDead() && monsterStats3.IsDead() && monsterStats4.IsDead())
        {
            // The node fires the output port named here, so this string must match its OnItemDrop
            // port.
            returnPacket.portName = "OnItemDrop";
            SendEvent(returnPacket);
            isCompleted = true;
            keyPuzzleHintable.SetActive(true);
        }
    }
}
