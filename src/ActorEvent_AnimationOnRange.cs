/*
 * Rotates an object's local Euler angles to a point between minAngle and maxAngle when the
 * director sends a range packet. EventFromDirector unwraps the packet and passes its value to
 * TriggerAnimation. TriggerAnimation clamps that value to 0–1, maps it onto the angle range and
 * starts an ease-in-cubic tween from the current angles. Each tween update is applied through
 * rotate.
 */
using FlowDirector.Nodes.ActorController;
using UnityEngine;

public class ActorEvent_AnimationOnRange : SceneActorEvent
{
    public GameObject rotateElement;

	public float maxAngle;
	public float minAngle;
	
	public bool rotateInX;
	public bool rotateInY;
	public bool rotateInZ;

	public float maxTime;
	
	private int nailTweenID;

	public override void OnDestroy()
	{
		base.OnDestroy();
		rotateElement = null;
	}

	public void Awake()
    {
        
    }

	public override void EventFromDirector(object payload)
    {
	    var val = payload as ActorAnimationOnRange.Packet;
		if (val != null)
		{
			TriggerAnimation(val.valueUpdate);
		}
    }

    public void Update()
    {

    }

    private void TriggerAnimation(float targetPercentage)
    {
		Vector3 v3 = rotateElement.transform.localEulerAngles;
		
		float clampedPercentage = targetPercentage;
		if (targetPercentage < 0){ //Clamp if lower than 0
			clampedPercentage = 0;
		}
		if (targetPercentage > 1){ //Clamp if higher than 1
			clampedPercentage = 1;
		}

		float rotatetarget = 0f;
		
		// Both branches give the same result for either ordering of the angles. With min 10 and
		// max 90, 0.5 gives 0.5*80+10 = 50. With min 90 and max 10, 0.5 gives 90-0.5*80 = 50.
		if (maxAngle > minAngle)
		{
			rotatetarget = clampedPercentage * (maxAngle - minAngle) + minAngle;
		}
		else
		{
			rotatetarget = minAngle - clampedPercentage * (minAngle - maxAngle);
		}



		// Cancelling the running tween stops it from writing old angles over the new one. The new
		// tween starts from whatever angles the old one reached.
		if (LeanTween.isTweening(nailTweenID))
		{
			LeanTween.cancel(nailTweenID);
		}

		// Axes left unflagged keep their current angle.
		Vector3 targetRot = v3;

		if (rotateInX){
			targetRot.x = rotatetarget;
		}
		if (rotateInY){
			targetRot.y = rotatetarget;
		}
		if (rotateInZ){
			targetRot.z = rotatetarget;
		}

		nailTweenID = LeanTween.value(gameObject, v3, targetRot, maxTime).setOnUpdate((Vector3 val) =>
		{
			rotate(val);
		}).setEaseInCubic().id;
	}

	void rotate(Vector3 val)
	{

		rotateElement.transform.localEulerAngles = val;
    }
}
