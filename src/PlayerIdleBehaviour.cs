/*
 * Empty idle state hooks with no behaviour of their own.
 */
using UnityEngine;

public class PlayerIdleBehaviour : MonoBehaviour {

  public void StartBehaviour() {
  }

  void Update() {
  }

  public void EndBehaviour() {
  }

}
