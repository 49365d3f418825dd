/*
 * Runs an old TV dial puzzle. Director packets turn a 12-position channel dial left or right,
 * switch the set on or off, or restore saved state. Each channel index picks a show from tvShow,
 * and the show sets the active screen object, the animator's TvShow value and the looping audio.
 * While the TV is on, CheckCombination walks tvCombination: each target channel must be reached,
 * and the dial direction must alternate after every hit. Hitting the last target plays a timeline,
 * then explodes the set and reports the puzzle cracked. Dial and power changes reply with the
 * channel and power state so the node can store them.
 */
using System;
using System.Collections.Generic;
using FlowDirector.Nodes.ActorController;
using UnityEngine;
using UnityEngine.Playables;
[Serializable]
public class TvCombination
{
    public ActorEvent_OldTv.TvInstruction dialMove = ActorEvent_OldTv.TvInstruction.RightDial;
    public int targetChannel = 3;
}
public class ActorEvent_OldTv : SceneActorEvent
{
    public enum TvInstruction
    {
        LeftDial,
        RightDial,
        None,
        TurnOnOff,
        SetupNormal,
        SetupBroken
    }

    public enum TvShow
    {
        Static,
        WheelChair,
        Mannequin,
        CreepyGuy,
        Off,
        Ghost,
        Rope,
        Fetus
    }
    /// <summary>
    /// Channels wrap within 0 to 11. tvShow needs at least this many entries because currentChannel
    /// indexes it.
    /// </summary>
    const int NUMBER_OF_CHANNELS = 12;
    const float DIAL_INITIAL_ROTATION = -90f;
    const float OFF_SWITCH_ROTATION = -50f;
    const float ON_SWITCH__ROTATION = -120f;

    private ActorOldTv.Packet returnPacket;
    public List<TvShow> tvShow;
    public List<string> audioIds;

    public List<TvCombination> tvCombination;
    public int currentChannel = 0;
    /// <summary>
    /// Degrees of dial turn per channel. With DIAL_INITIAL_ROTATION, channel 3 sits at -90 - 30 * 3
    /// = -180 degrees on x.
    /// </summary>
    private float m_rotationDelta=30f;
    /// <summary>
    /// Index in tvCombination of the next target channel. A wrong-direction move or the TV being
    /// off resets it to 0.
    /// </summary>
    private int currentCombinationIndex = 0;
    private bool isTvOn;
    public GameObject channelDial;
    public float dialRotationSpeed = 0.01f;
    public GameObject turnOnOffSwitch;
    public TvExplosion tvExplosion;
    public Animator tvScreenAnim;
    public PlayableDirector director;
    public float FinalAnimationTime = 6.2f;
    public bool tvBroken;
    public List<GameObject> tvChannelObjects;
    private bool m_combinationCracked;
    /// <summary>
    /// The direction the next move must use once the first target is hit. It flips after each later
    /// hit.
    /// </summary>
    private TvInstruction m_desiredDialMove;
    public override void OnDestroy()
    {
        base.OnDestroy();
        returnPacket = null;
        tvShow?.Clear();
        tvShow = null;
        audioIds?.Clear();
        audioIds = null;
        tvCombination?.Clear();
        tvCombination = null;
        channelDial = null;
        turnOnOffSwitch = null;
        tvExplosion = null;
        tvScreenAnim = null;
        director = null;
        tvChannelObjects?.Clear();
        tvChannelObjects = null;
    }
    void Start()
    {
        // Starts on the Off show, whose enum value 4 is also the screen object index. No audio
        // plays because isTvOn is still false.
        SetChannel((float)TvShow.Off);
    }
    void ChangeChannel(TvInstruction dialMove)
    {
        if (m_combinationCracked) return;
        // Left steps down and anything else steps up, wrapping 0 to 11 and 11 to 0.
        if(dialMove == TvInstruction.LeftDial)
        {
            currentChannel--;
            if (currentChannel < 0)
            {
                currentChannel = NUMBER_OF_CHANNELS-1;
            }
        }
        else
        {
            currentChannel++;
            if(currentChannel > NUMBER_OF_CHANNELS-1)
            {
                currentChannel = 0;
            }
        }
        // The dial turns whether or not the TV is on. Only the displayed show depends on power.
        SetDialRotation();
        if (isTvOn)
        {
            SetChannel((int)tvShow[currentChannel]);
        }
    }

    void SetDialRotation()
    {
        // Each update slerps from the dial's current rotation toward the target by the tween
        // ratio, so the dial reaches the target exactly when the ratio hits 1.
        LeanTween.value(channelDial, 0f, 1f, dialRotationSpeed).setOnUpdateRatio((float val ,float ratio) =>
        {
            float rotation = DIAL_INITIAL_ROTATION - (m_rotationDelta * currentChannel);
            Quaternion quaternion = Quaternion.Euler(new Vector3(rotation, 0, 0f));
            channelDial.transform.rotation = Quaternion.Slerp(channelDial.transform.rotation, quaternion, ratio);
        });
    }

    void SetChannel(float channel)
    {
        // channel here is a TvShow value, not a dial position, and it picks the screen object and
        // animator value.
        TurnChannelGameobjects((int)channel, true);
        tvScreenAnim.SetFloat("TvShow", channel);
        if(isTvOn)
        {
            // On the last combination step, the audio of the passed show plays. Otherwise the
            // audio follows the show on the current dial channel.
            if (CheckPuzzleComplete())
            {
                SFXManagerProxy.Instance.PlayMonolithicSFX("channelsSound",audioIds[(int)channel], 1.0f, true);
                return;
            }
            if (SFXManagerProxy.Instance !=null)
            {
                SFXManagerProxy.Instance.PlayMonolithicSFX("channelsSound", audioIds[(int)tvShow[currentChannel]],1, true);
            }
        }
    }

    void TurnChannelGameobjects(int channel, bool value)
    {
        for (int i = 0; i < tvChannelObjects.Count; i++)
        {
            if(i != channel)
            {
                tvChannelObjects[i].SetActive(false);
            }
            else
            {
                tvChannelObjects[i].SetActive(true);
            }
        }
    }

    void CheckCombination(TvInstruction dialMove)
    {
        if (m_combinationCracked) return;
        // Turning the TV off mid-sequence resets progress. The dial can still turn but scores
        // nothing.
        if (!isTvOn)
        {
            currentCombinationIndex = 0;
            SendReturnPackage(false);
            return;
        }

        TvCombination combination = tvCombination[currentCombinationIndex];
        // The first target accepts either direction, and every later move must then alternate,
        // starting opposite to this one.
        if (currentCombinationIndex == 0 && combination.targetChannel == currentChannel)
        {
            if (dialMove == TvInstruction.LeftDial)
            {
                m_desiredDialMove = TvInstruction.RightDial;
            }
            if (dialMove == TvInstruction.RightDial)
            {
                m_desiredDialMove = TvInstruction.LeftDial;
            }
            currentCombinationIndex++;
            SendReturnPackage(false);
            return;
        }
        // A move in the right direction that misses the target keeps progress, but a
        // wrong-direction move resets it.
        if (dialMove ==m_desiredDialMove)
        {
            if (combination.targetChannel == currentChannel)
            {
                if (m_desiredDialMove == TvInstruction.LeftDial)
                {
                    m_desiredDialMove = TvInstruction.RightDial;
                }
                else if (m_desiredDialMove == TvInstruction.RightDial)
                {
                    m_desiredDialMove = TvInstruction.LeftDial;
                }
                if (CheckPuzzleComplete())
                {
                    OnCombinationCracked();
                    return;
                }
                currentCombinationIndex++;
            }
        }
        else
        {
            currentCombinationIndex = 0;
        }
        SendReturnPackage(false);
    }

    bool CheckPuzzleComplete()
    {
        // True once the index reaches the last entry, so the last target is checked before
        // incrementing. With three entries, hits at 0 and 1 advance, and the hit at index 2
        // cracks.
        if (currentCombinationIndex >= tvCombination.Count-1)
                return true;
        return false;

    }

    void OnCombinationCracked()
    {
        m_combinationCracked = true;
        SetChannel((float)TvShow.Ghost);
        director.Play();
        // The named method runs after FinalAnimationTime seconds so the timeline can play before
        // the explosion.
        Invoke("OnPuzzleCompleted",FinalAnimationTime);
    }

    void OnPuzzleCompleted()
    {
        tvBroken = true;
        SFXManagerProxy.Instance.StopMonolithicSFX("channelsSound");
        tvExplosion.Explode();
        SendReturnPackage(true);
    }

    void InitializeTv(ActorOldTv.Packet packet, bool tvBroken)
    {
        // The saved float channel is truncated to an int. This path can only switch the TV on,
        // never off.
        currentChannel = (int)packet.lastChannel;
        SetDialRotation();
        if (packet.tvOn)
        {
            isTvOn = true;
            SetSwitchRotation();
            // A broken set keeps its channel and switch position but shows no channel.
            if (!tvBroken) 
                SetChannel((int)tvShow[currentChannel]);
        }

        if (tvBroken)
        {
            tvExplosion.SetTvBrokenImmediately();
        }
    }

    public override void EventFromDirector(object payload)
    {
        ActorOldTv.Packet data = payload as ActorOldTv.Packet;
        if (data != null)
        {
            returnPacket = new ActorOldTv.Packet();
            returnPacket.nodeID = data.nodeID;
            // Setup restores state and returns without replying to the node.
            if (data.TvInstruction == TvInstruction.SetupNormal)
            {
                InitializeTv(data,false);
                return;
            }

            if (data.TvInstruction == TvInstruction.SetupBroken)
            {
                tvBroken = true;
                InitializeTv(data, true);
                return;
            }

            if (data.TvInstruction == TvInstruction.LeftDial)
            {
                ChangeChannel(TvInstruction.LeftDial);
                CheckCombination(TvInstruction.LeftDial);
            }
            if (data.TvInstruction == TvInstruction.RightDial)
            {
                ChangeChannel(TvInstruction.RightDial);
                CheckCombination(TvInstruction.RightDial);
            }
            if (data.TvInstruction == TvInstruction.TurnOnOff)
            {
                TurnTv();
                // Toggling power counts as a left move with the channel unchanged. It resets
                // progress when the TV goes off.
                CheckCombination(TvInstruction.LeftDial);
            }
        }
    }

    void TurnTv()
    {
        isTvOn = !isTvOn;
        if (isTvOn)
        {
            SetChannel((int)tvShow[currentChannel]);
        }
        else
        {
            SetChannel((float)TvShow.Off);
            SFXManagerProxy.Instance.StopMonolithicSFX("channelsSound");
        }
        SetSwitchRotation();
    }

    void SetSwitchRotation()
    {
        // The switch slerps to -120 on x when on and -50 when off, with fixed y and z angles.
        LeanTween.value(gameObject, 0f, 1f, dialRotationSpeed).setOnUpdateRatio((float val, float ratio) =>
        {
            float rotation = isTvOn ? ON_SWITCH__ROTATION : OFF_SWITCH_ROTATION;
            Quaternion quaternion = Quaternion.Euler(new Vector3(rotation, DIAL_INITIAL_ROTATION,90));
            turnOnOffSwitch.transform.rotation = Quaternion.Slerp(turnOnOffSwitch.transform.rotation, quaternion, ratio);
        });
    }

    void SendReturnPackage(bool combinationCracked)
    {
        // The reply carries the current state, so the node can persist it for a later Setup.
        returnPacket.tvOn = isTvOn;
        returnPacket.combinationCracked = combinationCracked;
        returnPacket.lastChannel = currentChannel;
        SendEvent(returnPacket);
    }
}
