/*
 * Links a player-detection hint trigger to the flow director. Player enter and exit on the
 * detector become PlayerEnterExit payloads sent through m_sceneFlowActor. Payloads from the
 * director switch the detector, the hint mark or the whole GameObject on or off. The isEnabled
 * flag is the shared gate: while it is false, enter, exit and EventFromFlow handling do nothing.
 * EventFromFlowNode, the hintable packets and the debug button rewrite it. Start must run before
 * detection so that the detector callbacks point at this actor.
 */
using Sirenix.OdinInspector;
using UnityEngine;
using FlowDirector;

public class ActorEvent_TriggerFlow: SceneActorEvent
{
	/// <summary>
	/// Base payload. The eventType field picks the EventFromDirector branch, and triggerOn carries
	/// the on or off value. At its default, eventType is EventToFlow, which neither type branch
	/// handles.
	/// </summary>
	public class FlowTriggerPayload
	{
		public enum Type
		{
			EventToFlow,
			EventFromFlow,
			EventFromFlowNode
		}
		public Type eventType;
		public bool triggerOn;
		public bool forcedTurn;
		public bool autoTriggerPuzzle;
		public bool isExternal;
	}

	/// <summary>
	/// Checked after the type branches, so a ShowVisuals left at EventToFlow only sets the hint
	/// mark to turnOn.
	/// </summary>
	public class ShowVisuals : FlowTriggerPayload
	{
		public bool turnOn = true;
	}

	public class PlayerEnterExit : FlowTriggerPayload
	{
		public bool playerEnter;
		public bool forcePuzzleTrigger;
	}

	public class NoPlayerForceTrigger : FlowTriggerPayload
	{
		
	}

	public class ActorEnableDisable : FlowTriggerPayload
	{
		public bool external;
		public bool enableActor = true;
	}
	
	public bool autoTriggerPuzzle;
	public HintPlayerDetector hintPlayerDetector;
	/// <summary>
	/// Private and only ever true, so every enabled enter shows the hint mark and every enabled
	/// exit hides it.
	/// </summary>
	bool showHintable = true;
	bool isEnabled = true;

	private bool m_isPlayerInside = false;
	private bool m_visualEnabled = false;

	public bool forceHintMarkOff = false;
	public GameObject objectToShow;

	public override void OnDestroy()
	{
		base.OnDestroy();
		hintPlayerDetector = null;
		objectToShow = null;
	}

	/// <summary>
	/// The checks are separate ifs, not else-if, so a payload that matches several of them runs
	/// each matching branch in order.
	/// </summary>
	public override void EventFromDirector(object payload)
	{
		if (payload is FlowTriggerPayload castedPayload)
		{
			if (castedPayload.eventType == FlowTriggerPayload.Type.EventFromFlow)
			{
				// EventFromFlow is dropped while disabled. EventFromFlowNode below rewrites
				// isEnabled itself, so it can switch the trigger back on.
				if (isEnabled == false)
				{
					return;	
				}
				
				hintPlayerDetector.playerDetector.SetEnabled(castedPayload.triggerOn);
				EnableVisuals(castedPayload.triggerOn);
			}
			
			if (castedPayload.eventType == FlowTriggerPayload.Type.EventFromFlowNode)
			{
				isEnabled = castedPayload.triggerOn;
				
				hintPlayerDetector.playerDetector.SetEnabled(castedPayload.triggerOn);

				EnableVisuals(castedPayload.triggerOn);
				
				// Runs after EnableVisuals so the mark ends hidden even when triggerOn is true.
				if (forceHintMarkOff)
				{
					EnableVisuals(false);
				}
				
				// Echoes the new state back to the director, with external copied from isExternal.
				var payloadToSend = new ActorEnableDisable();
				payloadToSend.enableActor = castedPayload.triggerOn;
				payloadToSend.external = castedPayload.isExternal;
				m_sceneFlowActor.SendEventToDirector(payloadToSend);
			}
		}

		// These two packets deactivate or reactivate the whole GameObject, and set isEnabled to
		// match.
		if (payload is FlowDirector.Nodes.ActorEvents.DisableHintable.DisableHintablePacket disableHintable)
		{
			DisableTrigger();
		}
		
		if (payload is FlowDirector.Nodes.ActorEvents.DisableHintable.EnableHintablePacket enableHintable)
		{
			EnableTrigger();
		}
		
		if (payload is ShowVisuals visuals)
		{
			EnableVisuals(visuals.turnOn);
		}
	}

	[Button("Debug Enable")]
	void EnableDebug()
	{
		bool enable = true;
		
		isEnabled = enable;
		hintPlayerDetector.playerDetector.SetEnabled(enable);
		EnableVisuals(enable);
	}
	
	/// <summary>
	/// Needs hintPlayerDetector to be set; nothing here checks it for null.
	/// </summary>
	private void EnableVisuals(bool enable)
	{
		hintPlayerDetector.hintMark.SetActive(enable);
	}
	public void Start()
	{
		if (hintPlayerDetector != null)
		{
			// Plain assignment replaces any handlers already on the detector instead of adding to
			// them.
			hintPlayerDetector.playerDetector.OnPlayerEnterEvent = OnPlayerEnter;
			hintPlayerDetector.playerDetector.OnPlayerExitEvent = OnPlayerExit;

			if (isEnabled)
			{
				EnableVisuals(false);
			}
		}

		if (forceHintMarkOff)
		{
			EnableVisuals(false);
		}
	}

    private void OnPlayerEnter()
    {
        if (isEnabled == false)
        {
            return;
        }
        
        PlayerEnterExit payloadToFlow = new PlayerEnterExit();
        payloadToFlow.triggerOn = true;
        payloadToFlow.forcePuzzleTrigger = autoTriggerPuzzle;

        if (m_sceneFlowActor != null)
        {
            m_sceneFlowActor.SendEventToDirector(payloadToFlow);
        }

        if (showHintable)
        {
            EnableVisuals(true);
        }
    }
    
    /// <summary>
    /// Sends an enter and then an exit straight away. It skips the isEnabled gate, the
    /// m_sceneFlowActor null check and any hint mark change.
    /// </summary>
    public void ForceOnPlayerEnter()
    {
	    Debug.Log("FORCE CALLED!");
	    PlayerEnterExit payloadToFlowA = new PlayerEnterExit();
	    payloadToFlowA.triggerOn = true;
	    payloadToFlowA.forcePuzzleTrigger = autoTriggerPuzzle;
	    m_sceneFlowActor.SendEventToDirector(payloadToFlowA);
	    
	    PlayerEnterExit payloadToFlowB = new PlayerEnterExit();
	    payloadToFlowB.triggerOn = false;
	    payloadToFlowB.forcePuzzleTrigger = autoTriggerPuzzle;
	    m_sceneFlowActor.SendEventToDirector(payloadToFlowB);
    }
    
    private void OnPlayerExit()
    {
	    if (isEnabled == false)
	    {
		    return;
	    }
	    
	    PlayerEnterExit payloadToFlow = new PlayerEnterExit();
	    payloadToFlow.triggerOn = false;
	    payloadToFlow.forcePuzzleTrigger = autoTriggerPuzzle;
	    
	    if (m_sceneFlowActor != null)
	    {
		    m_sceneFlowActor.SendEventToDirector(payloadToFlow);
	    }

	    if (showHintable)
	    {
		    EnableVisuals(false);
	    }
    }
    
    void DisableTrigger()
    {
	    isEnabled = false;
	    gameObject.SetActive(false);
    }
    
    void EnableTrigger()
    {
	    print("activamos el hint!!");
	    isEnabled = true;
	    gameObject.SetActive(true);
    }
}
