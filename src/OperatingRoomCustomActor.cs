/*
 * Runs the scene side of the operating room puzzle. After a Setup packet, the player must pass
 * through the linked lap checkpoints in order while holding the lighter, and each correct step
 * raises a counter that drives the monster's animator. Reaching max steps reports
 * OnSlasherResurrected. Once the monster's stats report death, Update reports OnCompleted and
 * OpenDoors, shows the item drop and plays both door sounds. All replies reuse the packet built at
 * Setup, so Setup must arrive before any counting. AlreadyCompleted skips the puzzle and swaps in
 * the real monster.
 */
using FlowDirector;
using FlowDirector.Nodes.Custom;
using UnityEngine;
using UnityEngine.Serialization;

public class OperatingRoomCustomActor : SceneActorEvent
{
    public PlayerController player;
    public Animator monsterAnimator;
    public EnemyStats monsterStats;
    public GameObject realMonster;
    public GameObject itemDrop;
    public GameObject EnemyPreText;
    public DetectLaps firstPoint;
    public DetectLaps secondPoint;
    public DetectLaps thirdPoint;

    public GameObject door1SFXLocation;
    public string sfxID1;
    public GameObject door2SFXLocation;
    public string sfxID2;
    
    /// <summary>
    /// Number of consecutive correct checkpoint steps needed to finish the ritual; also the scale
    /// used to normalize the animator value.
    /// </summary>
    public int max = 21;
    /// <summary>
    /// current is the id of the last checkpoint reached and next is the id expected after it; both
    /// zero means no lap is in progress.
    /// </summary>
    public int current;
    public int next;
    public int sum;
    public bool isRitualCompleted;
    public bool isActive;
    public bool isCompleted;
    /// <summary>
    /// Set by Interruptor; while true, OnStay ignores every checkpoint.
    /// </summary>
    public bool lightStatus;
    public GameObject[] DangerLights;
    /// <summary>
    /// Built on Setup and reused for every reply, with only portName changed before each send.
    /// </summary>
    public OperatingRoomCustomNode.Packet returnPacket;
    public ActorEvent_TriggerFlow cinematicHintable;
    public ActorEvent_TriggerFlow enemyDeathCinematicHintable;
    private bool deathLaunched;
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        enemyDeathCinematicHintable = null;
        cinematicHintable = null;
        returnPacket = null;
        DangerLights = null;
        this.sfxID2 = null;
        this.door2SFXLocation = null;
        this.sfxID1 = null;
        this.door1SFXLocation = null;
        thirdPoint = null;
        secondPoint = null;
        firstPoint = null;
        player = null;
        monsterAnimator = null;
        monsterStats = null;
        realMonster = null;
        itemDrop = null;
        EnemyPreText = null;
    }

    public override void EventFromDirector(object payload)
    {
        var packet = payload as OperatingRoomCustomNode.Packet;
        if (packet != null)
        {
            if (packet.portName == "Interruptor")
            {
                lightStatus = packet.boolData;
            }else if (packet.portName == "Setup")
            {
                isActive = true;
                returnPacket = new OperatingRoomCustomNode.Packet();
                returnPacket.nodeID = packet.nodeID;
                returnPacket.portName = packet.portName;
                returnPacket.data = packet.data;
                firstPoint.onStay = OnStay;
                secondPoint.onStay = OnStay;
                thirdPoint.onStay = OnStay;
                EnemyPreText.SetActive(true);
                itemDrop.SetActive(false);
                TurnRedLights(false);
            }
            if (packet.portName == "AlreadyCompleted")
            {
                isActive = false;
                isCompleted = true;
                EnemyPreText.SetActive(false);
                TurnRedLights(false);
                SwapMonster();
            }
        }
    }

    public void PlayDoorSFXS()
    {
        SFXManagerProxy.Instance.PlaySFXWithLocation(sfxID1,door1SFXLocation,1,false);
        SFXManagerProxy.Instance.PlaySFXWithLocation(sfxID2,door2SFXLocation,1,false);
    }

    public virtual void Update()
    {
        if (isCompleted) return;
        // deathLaunched and isCompleted both ensure this block runs a single time.
        if (isRitualCompleted && monsterStats.IsDead() && !deathLaunched)
        {
            deathLaunched = true;
            isCompleted = true;
            EnemyPreText.SetActive(false);
            itemDrop.SetActive(true);
            monsterStats.GetComponent<EnemyBrain>().skipPause = true;
            returnPacket.portName = "OnCompleted";
            SendEvent(returnPacket);
            PlayDoorSFXS();
            returnPacket.portName = "OpenDoors";
            SendEvent(returnPacket);
            enemyDeathCinematicHintable.ForceOnPlayerEnter();
        }
    }

    private void TurnOffRedLights()
    {
        TurnRedLights(false);
    }

    private void TurnRedLights(bool value)
    {
        if (DangerLights == null || DangerLights.Length == 0)
        {
            return;
        }
        foreach (var item in DangerLights)
        {
            item.SetActive(value);
        }
    }

    public virtual void OnStay(DetectLaps col)
    {
        if (lightStatus == true) return;
        if (!isActive) return;
        if (isCompleted) return;
        // The first checkpoint touched after a reset only seeds the sequence; the next check then
        // ignores it because current equals its id.
        if (current == 0 && next == 0)
        {
            current = col.id;
            next = col.nextId;
        }

        if (current == col.id)
        {
            return;
        }

        // Putting the lighter away resets all progress and tweens the monster animator back toward
        // zero.
        if (!(player.GetCurrentWeaponBase() != null &&
              player.GetCurrentWeaponBase().weaponType == WeaponType.Lighter))
        {
            sum = 0;
            current = 0;
            next = 0;
            SetAnimatorFloat();
            return;
        }
        // Example: with checkpoints linked 1 to 2 to 3, standing in 1 seeds current 1 and next 2.
        // Entering 2 then makes sum 1, current 2 and next 3. Entering 3 instead would reset all
        // three counters.
        if (next == col.id)
        {
            sum += 1;
            current = col.id;
            next = col.nextId;
            if (sum == max)
            {
                isActive = false;
                isRitualCompleted = true;
                returnPacket.portName = "OnSlasherResurrected";
                EnemyPreText.SetActive(false);
                cinematicHintable.ForceOnPlayerEnter();
                SendEvent(returnPacket);
            }
        }
        else
        {
            sum = 0;
            current = 0;
            next = 0;
        }
        SetAnimatorFloat();
        return;
    }

    private int tweenId;
    
    /// <summary>
    /// Tweens the animator float Value over half a second, starting from its current value scaled
    /// back up by max and ending at sum. Each update writes val / max, so with max 21 and sum 7 it
    /// settles at 1/3. Any running tween is cancelled first, so rapid steps do not overlap.
    /// </summary>
    public void SetAnimatorFloat()
    {
        if(LeanTween.isTweening(tweenId)) LeanTween.cancel(tweenId);
        tweenId = LeanTween.value(gameObject, monsterAnimator.GetFloat("Value") * max, sum, 0.5f).setOnUpdate((float val) =>
        {
            monsterAnimator.SetFloat("Value", val / max);
        }).id;
    }

    [ContextMenu("End")]
    public void SwapMonster()
    {
        realMonster.SetActive(true);
        monsterAnimator.gameObject.SetActive(false);
    }
}
