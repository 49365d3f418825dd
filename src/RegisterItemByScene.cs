/*
 * An empty marker component; RequireComponent makes Unity add a HintableBehaviour to the same
 * GameObject.
 */
using UnityEngine;

[RequireComponent(typeof(HintableBehaviour))]
public class RegisterItemByScene : MonoBehaviour {
	
	
}
