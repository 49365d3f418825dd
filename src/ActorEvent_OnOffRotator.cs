/*
 * Drives a rotating part from the director's on/off packets. Awake turns the on and off angles
 * into two stored rotations that keep this object's other two axes. EventFromDirector passes the
 * packet state to TriggerAnimation, which cancels any running tween and starts a new eased one
 * toward the matching rotation over speed seconds.
 */
using FlowDirector.Nodes.ActorController;
using UnityEngine;

public class ActorEvent_OnOffRotator : SceneActorEvent
{
	public enum RotPivot {
		x, y, z
	}

	public RotPivot rotationPivot;
	public float speed;
	private bool isAnimating;
	
	public float onAngle;
	public float offAngle;
	
	public Transform rotateElement;
	public LTDescr onOffTween;
	
	public Quaternion qOnAngle;
	public Quaternion qOffAngle;

	public override void OnDestroy()
	{
		base.OnDestroy();

		rotateElement = null;
		onOffTween = null;
	}
	
	
	/// <summary>
	/// Reads this object's own transform rather than rotateElement, so the untouched axes come from
	/// this object.
	/// </summary>
	public void Awake()
	{
		Vector3 onPos = transform.localEulerAngles;
		Vector3 offPos = transform.localEulerAngles;

		if (rotationPivot == RotPivot.x)
		{
			onPos.x = onAngle;
			offPos.x = offAngle;
			
		}else if (rotationPivot == RotPivot.y)
		{
			onPos.y = onAngle;
			offPos.y = offAngle;
			
		}else if (rotationPivot == RotPivot.z)
		{
			onPos.z = onAngle;
			offPos.z = offAngle;
		}
		
		 qOnAngle = Quaternion.Euler(onPos);
		 qOffAngle = Quaternion.Euler(offPos);
	}


	public override void EventFromDirector(object payload)
	{
		ActorAnimationOnOff.Packet p = payload as ActorAnimationOnOff.Packet;
		if (p != null)
		{
			
			if (p.state)
			{
				TriggerAnimation(true);
			}
			else
			{
				TriggerAnimation(false);
			}
			
			isAnimating = true;
		}
	}

	public void Update()
	{
		
	}
	
	/// <summary>
	/// Cancelling the stored tween first stops an earlier on/off tween from fighting the new one.
	/// </summary>
	private void TriggerAnimation(bool turnOn)
	{
		Vector3 newAngles = rotateElement.transform.localEulerAngles;
		
		if (onOffTween != null) {
			LeanTween.cancel(onOffTween.id);
		}

		if (rotationPivot == RotPivot.x)
		{
			// Past 90 degrees on x the euler angles read back with y and z turned by 180, so the
			// x pivot turns between the stored rotations themselves.
			Quaternion from = rotateElement.localRotation;
			Quaternion to = turnOn ? qOnAngle : qOffAngle;
			onOffTween = LeanTween.value(rotateElement.gameObject, 0f, 1f, speed).setEaseInCubic().setOnUpdate((float t) => rotateElement.localRotation = Quaternion.Slerp(from, to, t));
			return;
		}else if (rotationPivot == RotPivot.y)
		{
			// The angle comes back through eulerAngles, which reads in the 0 to 360 range: an
			// offAngle of -30 comes back as 330, and rotateLocal then turns toward 330.
			newAngles.y = turnOn ? qOnAngle.eulerAngles.y : qOffAngle.eulerAngles.y;
			
		}else if (rotationPivot == RotPivot.z)
		{
			newAngles.z = turnOn ? qOnAngle.eulerAngles.z : qOffAngle.eulerAngles.z;
		}

		onOffTween = LeanTween.rotateLocal(rotateElement.gameObject, newAngles, speed).setEaseInCubic();
	}
}
