/*
 * On an animation event, activates each body and applies the force at the same index as an
 * impulse; bodies must have at least as many entries as forces.
 */
using System.Collections.Generic;
using UnityEngine;

public class RigidBodyAnimatorEvent : MonoBehaviour {
	
    public List<Vector3> forces;
    public List<Rigidbody> bodies;

    public void SetMomentum() {

		foreach(var i in EvlatiaExtensions.To(0, forces.Count, 1)) {
            Debug.Log("Added force");
            bodies[i].gameObject.SetActive(true);
            bodies[i].AddForce(forces[i], ForceMode.Impulse);
        }
    }
}
