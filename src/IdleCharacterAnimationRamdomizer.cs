/*
 * Alternates an animator between a main idle and randomly chosen secondary idles, switching when
 * the current clip is about to end.
 */
using UnityEngine;

public class IdleCharacterAnimationRamdomizer : MonoBehaviour
{
	[SerializeField]
	private Animator anim;

	[SerializeField]
	private string mainIdleName;

	[SerializeField]
	private string[] secundaryIdleNames;

	private int secondaryIdleCount;

	private string currentAnimName;

	private bool goToMain;

	private void Start()
	{
		secondaryIdleCount = secundaryIdleNames.Length;
		anim.Play(mainIdleName);
		currentAnimName = mainIdleName;
	}

	private void Update()
	{
		bool inCurrentState = anim.GetCurrentAnimatorStateInfo(0).IsName(currentAnimName);
		float normalizedTime = anim.GetCurrentAnimatorStateInfo(0).normalizedTime;
		// At 98.5% of the current state the next clip starts. goToMain begins false, so the order
		// runs main, a random secondary, main, and so on.
		if (inCurrentState && normalizedTime >= 0.985f)
		{
			string nextAnimName = (goToMain ? mainIdleName : secundaryIdleNames[Random.Range(0, secondaryIdleCount)]);
			currentAnimName = nextAnimName;
			goToMain = !goToMain;
			anim.Play(nextAnimName);
		}
	}
}
