/*
 * A bunker puzzle with two rings that spin about the world up axis under director commands.
 * MotorStart and MotorStop spin the inner ring or bring it to rest. Stopping near the target angle
 * snaps the inner ring to the outer ring's rotation and records that it is aligned. A later
 * LockEvent replies LockFinal if the ring is aligned, or LeftOut or RightOut according to the
 * packet's lockPosition. EndPuzzle and SceneSetupDone restart both rings and reply straight away.
 */
using UnityEngine;
using System.ComponentModel.Design;

public class CustomBunkerActor : SceneActorEvent
{
    /// <summary>
    /// RPS is in revolutions per second, and a full turn lasts 1/RPS seconds: 10 s with the
    /// default.
    /// </summary>
    public float  RPS = 0.1f;
    public float  stopTime = 1f;
    private float m_angleTolerance = 15f;

    [Tooltip("Cuantos angulos recorre antes de detenerse (en grados)")]
    public float rotationBeforeStop = 60f;
    public GameObject innerRing;
    public GameObject outerRing;
    public GameObject firstLock;
    public GameObject secondLock;
    private FlowDirector.Nodes.Custom.BunkerCustomNode.Packet returnPacket;
    /// <summary>
    /// StopInnerMotor sets this only when it snaps the ring into place, and StartInnerMotor resets
    /// it.
    /// </summary>
    private bool m_onCorrectPosition;
    private int innerTweenID;
    private int outerTweenID;
    
    public override void OnDestroy()
    {
        base.OnDestroy();
        innerRing = null;
        outerRing = null;
        firstLock = null;
        secondLock = null;
        returnPacket = null;
    }

    public override void EventFromDirector(object payload)
    {
	    var myPayload = payload as FlowDirector.Nodes.Custom.BunkerCustomNode.Packet;
    
	    if (myPayload != null) 
	    { 
            returnPacket = new FlowDirector.Nodes.Custom.BunkerCustomNode.Packet();		
            returnPacket.nodeID = myPayload.nodeID ;	
            returnPacket.portName = myPayload.portName ;
            
            // These are separate ifs on one port name, so at most one branch matches.
            if(myPayload.portName == "EndPuzzle")
            {
                StartInnerMotor();
                StartOuterMotor();
                returnPacket.portName = "Completed";
                SendEvent(returnPacket);
            }
            if(myPayload.portName == "SceneSetupDone")
            {
                StartInnerMotor();
                StartOuterMotor();
                returnPacket.portName = "CompletedSceneSetup";
                SendEvent(returnPacket);
            }
            if(myPayload.portName == "MotorStart")
            {
                StartInnerMotor();
            }
            if(myPayload.portName == "MotorStop")
            {
                StopInnerMotor();
            }
            if(myPayload.portName == "LockEvent")
            {
                if(CheckTolerance())
                {
                    returnPacket.portName = "LockFinal";
                    SendEvent(returnPacket);
                }
                else
                {
                    // If lockPosition is neither Left nor Right, the reply goes back with portName
                    // still "LockEvent".
                    if(myPayload.lockPosition.Get<string>() =="Left")
                    {
                        returnPacket.portName = "LeftOut";
                    }
                    if(myPayload.lockPosition.Get<string>() == "Right")
                    {
                        returnPacket.portName = "RightOut";
                    }
                    SendEvent(returnPacket);
                }
            }
        }
    }

    [ContextMenu("Start Inner")]
    private void StartInnerMotor()
    {
        m_onCorrectPosition = false;
        // Cancelling the previous tween first keeps only one endless rotation running on the ring.
        if(LeanTween.isTweening(innerTweenID)) LeanTween.cancel(innerTweenID);
        innerTweenID = LeanTween.rotateAround(innerRing, Vector3.up , 360, 1/RPS).setLoopCount(-1).id;
    }
    [ContextMenu("Stop Inner")]
    private void StopInnerMotor()
            {
                if(LeanTween.isTweening(innerTweenID)) LeanTween.cancel(innerTweenID);
                // With defaults the cycle is 300, so error = |y mod 300 − 300|. A yaw of 290 gives
                // error 10 and is accepted. So is any yaw between 285 and 315, because values just
                // past 300 give an error above 285.
                float cycle = 360f - rotationBeforeStop;
                float error =  Mathf.Abs(innerRing.transform.eulerAngles.y %cycle - cycle);
                if(innerRing.transform.eulerAngles.y > 30)
                {
                    if(error < m_angleTolerance || error > cycle - m_angleTolerance)
                    {
                        m_onCorrectPosition = true;
                        innerTweenID = LeanTween.rotate(innerRing,outerRing.transform.rotation.eulerAngles, stopTime).setEaseOutQuad().id;
                        return;
                    }
                }
                // When the yaw is outside the window, the ring coasts another rotationBeforeStop
                // degrees with ease-out over stopTime.
                innerTweenID = LeanTween.rotateAround(innerRing, Vector3.up , rotationBeforeStop, stopTime).setEaseOutQuad().id;
            }
    [ContextMenu("Start Outer")]
    private void StartOuterMotor()
    {
        if(LeanTween.isTweening(outerTweenID)) LeanTween.cancel(outerTweenID);
        outerTweenID = LeanTween.rotateAround(outerRing, Vector3.up , 360, 1/RPS).setLoopCount(-1).id;
    }
    private bool CheckTolerance()
    {
        return m_onCorrectPosition;
    }
}
