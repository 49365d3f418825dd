/*
 * Plays the front-hit reaction and reports when it ends. StartBehaviour fires FrontHit, enables
 * this component and root motion, and signals death if health is at or below zero. Update waits
 * for HitFront or HitBehind past 80% and then calls EndBehaviour.
 */
using System;
using UnityEngine;

public class PlayerHitBehaviour : MonoBehaviour {

  Rigidbody m_rigidbody = null;
  Animator m_anim = null;
  PlayerController.CharacterData m_characterData = null;
  bool hit = false;

  public Action HitCompleted;
  private Action onPlayerDeath;
  

  public void SetupComponents(Animator anim, PlayerController.CharacterData characterData, Action onPlayerDeath) {
    this.onPlayerDeath = onPlayerDeath;
    this.m_anim = anim;
    this.m_characterData = characterData;
  }

  public void StartBehaviour() {
    m_anim.SetTrigger("FrontHit");
    // Update runs only while enabled, so this resumes the polling that EndBehaviour switches off.
    this.enabled = true;
    m_anim.applyRootMotion = true;
    hit = true;

    if (m_characterData.CurrentHealth <= 0) {
      onPlayerDeath?.Invoke();
      m_anim.SetBool("Dead", true);
    }
    
  }

  void Update() {
    if (hit) {
      if (m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime > .8f)
        if (m_anim.GetCurrentAnimatorStateInfo(0).IsName("HitFront") || m_anim.GetCurrentAnimatorStateInfo(0).IsName("HitBehind")) {
          hit = false;
          EndBehaviour();
        }
    }

  }

  public void EndBehaviour() {
    this.enabled = false;
    m_anim.applyRootMotion = false;
    m_anim.ResetTrigger("FrontHit");
    m_anim.ResetTrigger("BackHit");
    HitCompleted?.Invoke();
  }
}
