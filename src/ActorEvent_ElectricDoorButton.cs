/*
 * Answers the director's synchronous door query. When the incoming packet is a DoorData, it
 * returns a new DoorData holding this button's DoorId. Other packet types go to the base handler.
 */
using FlowDirector.Nodes.ActorController;
using UnityEngine;

public class ActorEvent_ElectricDoorButton : SceneActorEvent
{
    public string DoorId;

	public override void OnDestroy()
	{
		base.OnDestroy();
		DoorId = null;
	}

    public override SceneActorPacketSync EventFromDirectorSync(SceneActorPacketSync actorPacketSync)
    {
        if (actorPacketSync is DoorData)
        {
            return new DoorData
            {
                doorID = DoorId
            };
        }

        return base.EventFromDirectorSync(actorPacketSync);
    }

    public class DoorData : SceneActorPacketSync
    {
        public string doorID;
    }
}
