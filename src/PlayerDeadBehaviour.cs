/*
 * Holds the rigidbody and animator for the dead state; its start and end hooks do nothing.
 */
using UnityEngine;

public class PlayerDeadBehaviour : MonoBehaviour {

  Rigidbody m_rigidbody = null;
  Animator m_anim = null;

  public void SetupComponents(Rigidbody rb, Animator anim) {
    this.m_rigidbody = rb;
    this.m_anim = anim;
  }

  public void StartBehaviour() {

  }
  public void EndBehaviour() {

  }
}
