using FlowDirector.Nodes.Custom;
using FlowDirector.Nodes.ActorController;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
using WELVEREL.Utils;
#endif

public class ActorEvent_PipesController : SceneActorEvent
{
	private ActorPipesController.Packet m_returnPacket;
	public GasPipelineValve[] gasPipelineValves;
	public PipePlug[] pipePlugs;

	private int m_buttonId;
	private bool puzzleActive;
	private bool m_valvesSetupReady;

	public override void OnDestroy()
	{
		base.OnDestroy();

		m_returnPacket = null;
		gasPipelineValves = null;
		pipePlugs = null;
	}

	public void SetupValves(string positions)
	{
		if (m_valvesSetupReady)
			return;

		for (int i = 0; i < gasPipelineValves.Length; i++)
		{
			GasPipelineValve.ValvePosition p;

			if (positions[i] == '0')
				p = GasPipelineValve.ValvePosition.Horizontal;
			else
				p = GasPipelineValve.ValvePosition.Vertical;

			gasPipelineValves[i].SetupButton(m_buttonId, OnValvePressed,p);
			m_buttonId++;
		}
		
		m_valvesSetupReady = true;
	}

	private void OnValvePressed(int id)
	{
		SendReturnPackage();
		
		Debug.Log("puzzleCompleted: "+IsPuzzleCorrect().ToString());
	}

	private bool IsPuzzleCorrect()
	{
		for (int i = 0; i < gasPipelineValves.Length; i++)
		{
			if(!gasPipelineValves[i].OnDesiredPosition())
			{
				Debug.Log("valve "+i.ToString()+" on wrong state");
				return false;
			}
		}
		for (int i = 0; i < pipePlugs.Length; i++)
		{
			if (!pipePlugs[i].OnDesiredState())
			{
				Debug.Log("plug "+ i.ToString() +" on wrong state");
				return false;
			}
		}
		Debug.Log("PUZZLE COMPLETED!");
		return true;
	}

	public override void EventFromDirector(object payload)
	{
		ActorPipesController.Packet p = payload as ActorPipesController.Packet;
		if (p != null)
		{
			m_returnPacket = new ActorPipesController.Packet();
			m_returnPacket.nodeID = p.nodeID;

			if (p.setupPacket)
			{
				SetupValves(p.valvesPositions);
				OnSetup(p);
				return;
			}
			SetPlugState(p.plugIndex,p.newState);
			SendReturnPackage();
		}
	}

	private void SetPlugState(int index, PipePlug.PlugState state, float normalizeTime = 0)
	{
		if (index > -1)
			pipePlugs[index].SetState(state,normalizeTime);
	}

	private void OnSetup(ActorPipesController.Packet packet)
	{
		SetPlugState(packet.plugIndex,packet.newState,1);
		SetupValves(packet.valvesPositions);
	}

	private void LockValves(bool value)
	{
		for (int i = 0; i < gasPipelineValves.Length; i++)
		{
			if (value)
				gasPipelineValves[i].Lock();
			else
				gasPipelineValves[i].Unlock();
		}
	}

	private string valvesUpdated = "";
	private string GenerateValvesPositionsString()
	{
		valvesUpdated = "";
		
		for (int i = 0; i < gasPipelineValves.Length; i++)
		{
			var val = (int) gasPipelineValves[i].valvePosition;
			valvesUpdated += val.ToString();
		}

		return valvesUpdated;
	}

	
	private void SendReturnPackage()
	{
		if (m_returnPacket == null)
			return;
		
		puzzleActive = false;
		m_returnPacket.valvesPositions = GenerateValvesPositionsString();
		m_returnPacket.completed = IsPuzzleCorrect();

		SendEvent(m_returnPacket);
	}
}
