/*
 * A scene actor that runs a timing puzzle. Several disks spin without stopping, and each button
 * press (from a director ButtonPressed packet or the K key) checks whether the current disk's
 * angle lies inside the minAngle..maxAngle window. A hit plays the success sound, pushes the rod
 * further, freezes that disk and moves on to the next one; the hit on the disk at index 2 ends by
 * spinning the main shaft and reporting PanelCompleted. A miss bumps the rod out and back, then
 * ResetPanel restores everything and reports WrongTiming. Reports reuse the packet built by the
 * latest director event.
 */
using System.Collections.Generic;
using FlowDirector.Nodes.ActorController;
using UnityEngine;

public class ActorEvent_FinalBossPanel : SceneActorEvent
{
  /// <summary>
  /// Built on each director event with the sender's nodeID; every report reuses it so the node can
  /// match the response to itself.
  /// </summary>
  private ActorFinalBossPanel.Packet returnPacket;

  

  public Animator panelAnim;

  public GameObject mainShaft;
  /// <summary>
  /// A full 360 degree turn of the main shaft takes 1/mainShaftRPS seconds, e.g. 0.2 gives 5
  /// seconds per turn.
  /// </summary>
  public float mainShaftRPS = 0.2f;
  private int mainShaftTweenId;

  public List<PanelDisk> panelDisks;

  public GameObject inanimateCarbonRod;
  /// <summary>
  /// Duration of the final 1 degree nudge that StopDiskRotation plays before snapping a disk back
  /// to its initial rotation.
  /// </summary>
  public float stopTime = 0.1f;
  /// <summary>
  /// minAngle and maxAngle are exclusive bounds on the 0..360 scale returned by SignedAngleBetween,
  /// where 180 means the disk faces its original forward.
  /// </summary>
  public float minAngle;
  public float maxAngle;

  public string successSFXId = "Boss_Cilinder_Panel_Hit";
  public string wrongSFXId = "Boss_Cilinder_Panel_Fail";

  public float pistonSpeed  = 0.1f;


  /// <summary>
  /// Index of the disk the next press is tested against; ResetPanel sets it back to 0.
  /// </summary>
  private int currentDisk;

  /// <summary>
  /// Captured once at start so ResetPanel can undo every push.
  /// </summary>
  private Vector3 inanimateCarbonRodInitialPos;

  

  private void Start()
  {
    InitializePuzzle();
  }

  public override void OnDestroy()
  {
    base.OnDestroy();

    returnPacket = null;
    panelAnim = null;
    mainShaft = null;
    panelDisks?.Clear();
    panelDisks = null;
    inanimateCarbonRod = null;

    successSFXId = null;
    wrongSFXId = null;
  }

  private void InitializePuzzle()
  {
    // Must be read before any tween moves the rod.
    inanimateCarbonRodInitialPos = inanimateCarbonRod.transform.localPosition;

    InitializePanelDisks();
    StartAllDisksRotation();
  }

  private void InitializePanelDisks()
  {
    foreach(var d in panelDisks)
    {
      // These axes, stored once, are the reference frame for IsInRange and the axis of every spin
      // tween, so they stay fixed while the disk turns.
      d.originalForward = d.disk.transform.forward;
      d.originalRight = d.disk.transform.right;
      d.initRotation = d.disk.transform.localRotation;
    }
  }

  private void Update()
  {
    // Keyboard shortcut that triggers the same press as the director's ButtonPressed packet.
    if(Input.GetKeyDown(KeyCode.K))
    {
      ButtonPressed();
    }
  }

  private void ButtonPressed()
  {
    

    if(IsInRange(panelDisks[currentDisk]))
    {
      SFXManagerProxy.Instance.PlaySFX(successSFXId, 1f);
      // Each hit moves the rod 0.04 local units toward negative X, and the hit on disk index 2
      // moves it 0.08 and starts the main shaft when the move ends; from x 0 the three hits leave
      // it at -0.04, -0.08 and -0.16.
      float newPositionX = inanimateCarbonRod.transform.localPosition.x - 0.04f;
      if(currentDisk == 2)
      {
        newPositionX = inanimateCarbonRod.transform.localPosition.x - 0.08f;
        LeanTween.moveLocalX(inanimateCarbonRod, newPositionX, pistonSpeed).setOnComplete( RotateMainShaft);
      }
      else
      {
        LeanTween.moveLocalX(inanimateCarbonRod, newPositionX, pistonSpeed);
      }
      // The disk is stopped before the index advances, so the disk that was hit is the one frozen.
      StopDiskRotation(panelDisks[currentDisk]);
      currentDisk++;
      

    }
    else
    {
      SFXManagerProxy.Instance.PlaySFX(wrongSFXId, 1f);
      // A miss pushes 0.025 and ping-pongs back once, and ResetPanel runs only when that bounce
      // finishes, so the reset follows the visible failure.
      float newPositionX = inanimateCarbonRod.transform.localPosition.x - 0.025f;
      LeanTween.moveLocalX(inanimateCarbonRod, newPositionX, pistonSpeed).setLoopPingPong(1).setOnComplete(ResetPanel);
    }
    
    
  }

  private void StartAllDisksRotation()
  {
    foreach(var g in panelDisks)
    {
      // Cancelling the old tween first keeps a disk from being driven by two rotations after a
      // reset.
      if(LeanTween.isTweening(g.tweenId))
      {
        LeanTween.cancel(g.tweenId);
      }
      float revolutionsPerSecond = g.RPS;
      // Turns 360 degrees about the stored right axis every 1/RPS seconds and loops forever (loop
      // count -1); RPS 0.2 gives one turn per 5 seconds.
      g.tweenId = LeanTween.rotateAround(g.disk, g.originalRight, 360, 1/revolutionsPerSecond).setLoopCount(-1).id;
    }
  }

  private void StopDiskRotation(PanelDisk panelDisk)
  {
    if(LeanTween.isTweening(panelDisk.tweenId))
    {
      LeanTween.cancel(panelDisk.tweenId);
    }
    // Replaces the endless spin with a 1 degree turn over stopTime, then snaps the disk to the
    // rotation recorded at start so it stays still.
    panelDisk.tweenId = LeanTween.rotateAround(panelDisk.disk, panelDisk.originalRight, 1, stopTime).setOnComplete( () =>
                                                                                            {
                                                                                              panelDisk.SetCorrectRotation();
                                                                                            }).id;
  }

  private void RotateMainShaft()
  {
    if(LeanTween.isTweening(mainShaftTweenId))
    {
      LeanTween.cancel(mainShaftTweenId);
    }
    // Loops forever like the disk tweens; the completion report is sent right after it starts.
    mainShaftTweenId = LeanTween.rotateAround(mainShaft, mainShaft.transform.right, 360, 1/mainShaftRPS).setLoopCount(-1).id;

    SendReturnPackage(ActorFinalBossPanel.Packet.Response.PanelCompleted);
  }

  /// <summary>
  /// Restores the first disk, the rod's start position and the spin of every disk, including disks
  /// already frozen, and also reports WrongTiming even when a director ResetPanel request triggered
  /// it.
  /// </summary>
  private void ResetPanel()
  {
    currentDisk = 0;
    inanimateCarbonRod.transform.localPosition = inanimateCarbonRodInitialPos;
    StartAllDisksRotation();
    SendReturnPackage(ActorFinalBossPanel.Packet.Response.WrongTiming);
  }

  public override void EventFromDirector(object payload)
  {
    // Packets of other types are ignored.
    var newPayload = payload as ActorFinalBossPanel.Packet;
    if(newPayload != null)
    {
      returnPacket = new ActorFinalBossPanel.Packet();
      returnPacket.nodeID = newPayload.nodeID;

      if(newPayload.panelAction == ActorFinalBossPanel.Packet.PanelAction.ButtonPressed)
      {
        ButtonPressed();
      }

      if(newPayload.panelAction == ActorFinalBossPanel.Packet.PanelAction.ResetPanel)
      {
        ResetPanel();
      }
    }
  }



  private void SendReturnPackage(ActorFinalBossPanel.Packet.Response response)
  {
    returnPacket.response = response;
    SendEvent(returnPacket);
  }

  private bool IsInRange(PanelDisk panelDisk)
  {
    // Measures how far the disk has turned about its original right axis, starting from its
    // original forward.
    float angleBetween = SignedAngleBetween(panelDisk.originalForward, panelDisk.disk.transform.forward, panelDisk.originalRight);
    if(angleBetween > minAngle && angleBetween < maxAngle)
    {
      return true;
    }
    return false;
  }
  /// <summary>
  /// Cross(a,b) dotted with n gives the turn direction, and Mathf.Sign returns 1 for 0, so aligned
  /// vectors give 180; a quarter turn one way gives 90*1+180 = 270, the other way -90+180 = 90.
  /// </summary>
  float SignedAngleBetween(Vector3 a, Vector3 b, Vector3 n)
  {
      // angle in [0,180]
      float angle = Vector3.Angle(a,b);
      float sign = Mathf.Sign(Vector3.Dot(n,Vector3.Cross(a,b)));

      // angle in [0,360)
      float signed_angle = (angle * sign+180) % 360;

      return signed_angle;
  }
  

}

/// <summary>
/// Per-disk settings and state, serialized for the inspector; the hidden axes and initRotation are
/// filled at start.
/// </summary>
[System.Serializable]
public class PanelDisk
{
  public GameObject disk;
  /// <summary>
  /// Id of the disk's current LeanTween, used to cancel the spin before replacing it.
  /// </summary>
  public int tweenId;
  [HideInInspector] public Vector3 originalForward;
  [HideInInspector] public Vector3 originalRight;
  [Tooltip("Revolutions per second")]public float RPS = 0.2f;
  public Quaternion initRotation;

  public void SetCorrectRotation()
  {
    disk.transform.localRotation = initRotation;
  }
}
