using System.Collections.Generic;
using System.Linq;
using FlowDirector.Nodes.ActorController;
using TMPro;
using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;
using WELVEREL.Utils;
using Sirenix.OdinInspector;
#endif

public class ActorEvent_PuzzleIllumination : SceneActorEvent
{
	public class LightData
	{
		public Light lightBehaviour;
		public float lightIntensity;
		public int tweenID;

		public void Destroy()
		{
			lightBehaviour = null;
		}
	}
	
	private PuzzleIlluminationActor.Packet returnPacket;
	
	public Light light;
	public List<Light> secondaryLights;
	private List<LightData> m_secondaryLights;
	private string currentAnimation = "";
	
	private Dictionary<int,bool> m_animsReady;

	public override void OnDestroy()
	{
		base.OnDestroy();

		secondaryLights?.Clear();
		secondaryLights = null;

		if (m_secondaryLights != null)
		{
			foreach (var c in m_secondaryLights)
			{
				c.Destroy();
			}
		}
		m_secondaryLights?.Clear();
		m_secondaryLights = null;
	}

	private void Start()
	{
		m_secondaryLights = new SerializableList<LightData>();

		if (light != null)
		{
			LightData l = new LightData();
			l.lightBehaviour = light;
			l.lightIntensity = light.intensity;
			light.enabled = false;
			m_secondaryLights.Add(l);
		}
		
		if (secondaryLights != null && secondaryLights.Count > 0)
		{
			secondaryLights.ForEach(q =>
				                        {
					                        LightData l = new LightData();
					                        l.lightBehaviour = q;
					                        l.lightIntensity = q.intensity;
					                        q.enabled = false;
					                        m_secondaryLights.Add(l);
				                        });
		}
		
	}
	
	private void SendAnimationEndEvent()
	{
		m_secondaryLights.ForEach(q =>
			                          {
				                          q.tweenID = 0;
			                          });
		SendEvent(returnPacket);
	}

	public override void EventFromDirector(object payload)
	{
		PuzzleIlluminationActor.Packet p = payload as PuzzleIlluminationActor.Packet;
		if (p != null)
		{
	        returnPacket = p;

	        
	        if (m_secondaryLights != null && m_secondaryLights.Count > 0)
	        {
				m_animsReady = new Dictionary<int, bool>();
				
		        m_secondaryLights.ForEach(q =>
			                                  {
				                                  if (q.tweenID != 0)
				                                  {
					                                  LeanTween.cancel(q.tweenID);
				                                  }

				                                  AddAndPlayLightAnim(q, p.turnOn, p.fadeTime);
			                                  });
	        }
	        else
	        {
                SendAnimationEndEvent();
	        }
        }
	}

	public void AddAndPlayLightAnim(LightData lightData, bool turnOn, float fadeTime)
	{
		float initValue = 0;
		float endValue = lightData.lightIntensity;

		if (!lightData.lightBehaviour.enabled)
		{
			lightData.lightBehaviour.enabled = true;
		}

		if (!turnOn)
		{
			initValue = lightData.lightIntensity;
			endValue = 0;
		}

		LTDescr aux = LeanTween.value(lightData.lightBehaviour.gameObject, (val) =>
		{
			functionLinearLight(val, lightData);
		}, initValue, endValue, fadeTime);
		
		aux.setOnComplete(() =>
			                  {
									LightReady(aux.uniqueId);
			                  });

		lightData.tweenID = aux.uniqueId;
		
		m_animsReady.Add(aux.uniqueId,false);
	}


	private void functionLinearLight(float val,LightData lightData)
	{
		lightData.lightBehaviour.intensity = val;
	}


	
	private void LightReady(int tweenId)
	{
		if (m_animsReady.ContainsKey(tweenId))
		{
			m_animsReady[tweenId] = true;
			
			if (m_animsReady.All(q => q.Value))
			{
				SendAnimationEndEvent();
			}
		}
	}
}
