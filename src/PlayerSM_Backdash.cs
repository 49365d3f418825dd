/*
 * Animator state behaviour for a backdash. On entry it disables normal movement, makes the player
 * invulnerable and turns cloth off. Each non-transition update sets speed to speedCurve at the
 * state's normalized time times impulseSpeed. Invulnerability is dropped from halfway through the
 * state. Pre-exit restores movement, vulnerability and cloth.
 */
using UnityEngine;

public class PlayerSM_Backdash : SceneLinkedSMB<PlayerController>
{
	private PlayerController m_playerController;

	/// <summary>
	/// The default curve is 0 across 0..1, so speed stays 0 unless the curve is edited.
	/// </summary>
	public AnimationCurve speedCurve = AnimationCurve.Constant(0f, 1f, 0f);

	public float impulseSpeed = 3f;

	private void OnDestroy()
	{
		m_Brain = null;
		m_playerController = null;
	}

	public override void OnStart(Animator animator)
	{
		m_playerController = m_Brain;
	}

	public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_playerController.GetPlayerMovement().EnableMovement(enable: false);
		m_playerController.SetInvulnerability(value: true);
		m_Brain.SetClothsState(enabled: false);
	}

	public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_playerController.GetPlayerMovement().SetSpeedDirectly(speedCurve.Evaluate(stateInfo.normalizedTime) * impulseSpeed);
		// Normalized time 0.5 is halfway through the state's first loop.
		if (stateInfo.normalizedTime >= 0.5f)
		{
			m_playerController.SetInvulnerability(value: false);
		}
	}

	public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_playerController.GetPlayerMovement().EnableMovement(enable: true);
		m_playerController.SetInvulnerability(value: false);
		m_Brain.SetClothsState(enabled: true);
	}
}
