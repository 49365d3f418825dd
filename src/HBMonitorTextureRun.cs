/*
 * Animates a heart monitor screen by cycling textures on the renderer's second material every
 * 0.0666 seconds, about 15 frames a second, and plays beep sounds. A MonitorPacket from the
 * director toggles between the flat-line and beating texture sets. The switch takes effect only at
 * the end of a full cycle.
 */
using System.Collections.Generic;
using UnityEngine;

public class HBMonitorTextureRun : SceneActorEvent
{
	private bool currentHasBeat;

	private bool previusHasBeat;

	private bool changeTex = true;

	private float speed = 0.0666f;

	private float speedCounter;

	[SerializeField]
	private Texture[] beatTextures;

	[SpaceAttribute(20f)]
	[SerializeField]
	private Texture[] NoBeatTextures;

	private Texture[] currentTextures;

	private Texture startTexture;

	private int bTMAxIndex;

	private int bTIndex;

	public Renderer rend3D;

	public bool shouldUpdate;

	public List<int> beatIndexForAudioSignal = new List<int> { 6, 11, 16 };

	public override void OnDestroy()
	{
		base.OnDestroy();
		beatTextures = null;
		NoBeatTextures = null;
		currentTextures = null;
		startTexture = null;
		rend3D = null;
		beatIndexForAudioSignal?.Clear();
		beatIndexForAudioSignal = null;
	}

	public override void SetComponent(SceneFlowActor sceneFlowActor, object payload = null)
	{
		base.SetComponent(sceneFlowActor, payload);
		speedCounter = speed;
		// This one bound is used to index both texture sets.
		bTMAxIndex = beatTextures.Length - 1;
		currentTextures = NoBeatTextures;
		shouldUpdate = true;
		SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("ECG_Machine", "ECG_Line", base.gameObject, 1f, true, 1f, null, false, 0f);
	}

	public override void EventFromDirector(object payload)
	{
		if (payload is FlowDirector.Nodes.Custom.OldLady.HeartMonitorCustomNode.MonitorPacket)
		{
			StartStopMonitor();
		}
	}

	private void Update()
	{
		if (!shouldUpdate)
		{
			return;
		}
		if (changeTex)
		{
			speedCounter -= Time.deltaTime;
			if (speedCounter <= 0f)
			{
				rend3D.materials[1].mainTexture = currentTextures[bTIndex];
				rend3D.materials[1].SetTexture("_EmissionMap", currentTextures[bTIndex]);
				bTIndex++;
				// Beeps only while the beating set is showing. With indices 6, 11 and 16, a beep
				// follows the frames at 5, 10 and 15.
				if (previusHasBeat && beatIndexForAudioSignal.Contains(bTIndex))
				{
					SFXManagerProxy.Instance.StopMonolithicSFX("ECG_Machine");
					SFXManagerProxy.Instance.StopMonolithicSFX("ECG_Machine_LINE");
					SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("ECG_Machine_BEEP", "ECG_Beat", base.gameObject, 1f, false, 1f, null, false, 0f);
				}
				// The sets swap only after the last frame, and only if a toggle is pending.
				// speedCounter is not reset here, so the new set's first frame appears on the very
				// next Update.
				if (bTIndex > bTMAxIndex && currentHasBeat != previusHasBeat)
				{
					currentTextures = ((!currentHasBeat) ? NoBeatTextures : beatTextures);
					bTIndex = 0;
					previusHasBeat = currentHasBeat;
				}
				else
				{
					// Otherwise the index wraps to 0 after the last frame and the timer restarts.
					bTIndex = ((bTIndex <= bTMAxIndex) ? bTIndex : 0);
					speedCounter = speed;
				}
			}
		}
	}

	[ContextMenu(" START STOP MONITOR")]
	public void StartStopMonitor()
	{
		currentHasBeat = !currentHasBeat;
	}
}
