using System.Collections.Generic;
using FlowDirector.Nodes.ActorController;
using TMPro;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
using WELVEREL.Utils;
using Sirenix.OdinInspector;
#endif

public class ActorEvent_Padlock : SceneActorEvent
{
	public class PadlockItemData
	{
		public bool IsLocked;
        public List<int> PadLockCombination;
        public List<int> PadlockPositions;
	}

	[SerializeField] private List<PadlockDrumItem> Padlocks;

	private string currentCombination = "0000";

    private PadlockItemData m_itemData;

    private ActorPadlock.Packet returnPacket;

    public string PadlockTurnSFXId = "bathroom-a-padlock-spin";
    private bool alreadySetUp;

    public override void OnDestroy()
	{
		base.OnDestroy();

        currentCombination = null;
        PadlockTurnSFXId = null;
        Padlocks?.Clear();
        Padlocks = null;
        m_itemData = null;
        returnPacket = null;
	}

	public void SetupItem(ActorPadlock.Packet packet)
	{
        currentCombination = packet.Combination;

        var posIndex = 0;

        for (var i = 0; i < Padlocks.Count; i++)
        {
            var number = (int)char.GetNumericValue(packet.Combination[i]);

            Padlocks[i].SetupDrum(posIndex, number, OnPadlockTurn);
            posIndex++;
        }

		LockDrums(!packet.PadLockActive);
    }

	private void LockDrums(bool activate)
	{
        foreach (var padLockDrumItem in Padlocks)
        {
	        padLockDrumItem.DrumLocked = activate;
        }
	}

    public void OnPadlockTurn(int padlock, int number)
    {
        var complete = 0;

        SFXManagerProxy.Instance.StopMonolithicSFX(PadlockTurnSFXId);
        SFXManagerProxy.Instance.PlayMonolithicSFX(PadlockTurnSFXId, PadlockTurnSFXId, 1f, false, 1f, GlobalSFXManager.SoundChannels.Default, false);
        currentCombination = "";

        for (var i = 0; i < Padlocks.Count; i++)
		{
            currentCombination += Padlocks[i].m_currDrumPos.ToString();
        }
        if (complete == 4)
        {
            Debug.Log("all drums ok!");
        }

        SendNewCombinationToNode();
    }

    private void SendNewCombinationToNode()
	{
	    returnPacket.Combination = currentCombination;
	    SendEvent(returnPacket);
	}

	public override void EventFromDirector(object payload)
	{
		ActorPadlock.Packet packet = payload as ActorPadlock.Packet;
		if (packet != null)
		{
            returnPacket = new ActorPadlock.Packet();
            returnPacket.nodeID = packet.nodeID;

            if (!alreadySetUp)
            {
                alreadySetUp = true;
                SetupItem(packet);
            }
        }
	}
}
