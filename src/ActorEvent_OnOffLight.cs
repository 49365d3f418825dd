using FlowDirector.Nodes.ActorController;
using TMPro;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
using WELVEREL.Utils;
#endif

public class ActorEvent_OnOffLight : SceneActorEvent
{
	public Light light;
	public Color onColor, offColor;

	public void Awake()
	{
		
	}

	public override void OnDestroy()
	{
		base.OnDestroy();

		light = null;
	}

	public override void EventFromDirector(object payload)
	{
		ActorAnimationOnOff.Packet p = payload as ActorAnimationOnOff.Packet;
		if (p != null)
		{
			if (p.state)
			{
				light.color = onColor;
			}
			else
			{
				light.color = offColor;
			}
		}
	}

	public void Update()
	{
	}
}
