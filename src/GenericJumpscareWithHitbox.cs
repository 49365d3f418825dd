/*
 * Trigger-driven jumpscare: entering the collider plays the clip after delay seconds. Further
 * triggers are ignored until cooldown passes, or for good unless shouldReactivate is set.
 */
using UnityEngine;

public class GenericJumpscareWithHitbox : MonoBehaviour
{
	public Animator animator;

	public string clipName;

	public float delay;

	public float cooldown = 5f;

	public bool shouldReactivate;

	private bool isPlaying;

	private void OnTriggerEnter(Collider other)
	{
		if (!isPlaying)
		{
			LeanTween.value(base.gameObject, 0f, 1f, delay).setOnComplete((System.Action)delegate
			{
				animator.Play(clipName);
			});
			isPlaying = true;
			if (shouldReactivate)
			{
				// The cooldown counts from the trigger, not from the clip's end: with delay 1 and
				// cooldown 5, the clip plays at 1s and the trigger re-arms at 5s.
				LeanTween.value(base.gameObject, 0f, 1f, cooldown).setOnComplete((System.Action)delegate
				{
					isPlaying = false;
				});
			}
		}
	}
}
