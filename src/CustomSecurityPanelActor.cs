/*
 * Scene actor for CustomSecurityPanelNode. It acts only on packets named "Start", and the node
 * names each packet after the port it fired on. It holds marker objects with start and end
 * transforms and drops those references in OnDestroy.
 */
using FlowDirector.Nodes.Custom;
using UnityEngine;

public class CustomSecurityPanelActor : SceneActorEvent
{
    public GameObject[] markers;
    public Transform[] startPositions;
    public Transform[] endPositions;
    public int currentMarker = 0;
    public float tolerance = 0f;
    private int currentTween = 0;
    
    public override void OnDestroy()
    {
        base.OnDestroy();

        markers = null;
        startPositions = null;
        endPositions = null;
    }

    public override void SetComponent(SceneFlowActor sceneFlowActor, object payload = null)
    {
        base.SetComponent(sceneFlowActor, payload);
    }

    public override void EventFromDirector(object payload)
    {
        CustomSecurityPanelNode.CustomSecurityPanelPacket packet = payload as CustomSecurityPanelNode.CustomSecurityPanelPacket;

        if (packet!=null)
        {
            // Packets from the node's Stop port carry the name "Stop" and take no branch here.
            if (packet.name == "Start")
            {
                StartSequence();
            }
        }
    }

    public void StartSequence()
    {
    }
    
    private void TweenMarker()
    {
    }

    private void CheckCorrect()
    {
    }

    void Update()
    {
    }
}
