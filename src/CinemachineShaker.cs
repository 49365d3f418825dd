/*
 * Pressing H shakes the active virtual camera. It first adds an impulse listener if that camera
 * has none, then fires the impulse source.
 */
using Cinemachine;
using UnityEngine;

public class CinemachineShaker : MonoBehaviour {
    
    public CinemachineBrain brain;
    public CinemachineImpulseSource impulseSource;

    private CinemachineVirtualCamera virtualCamera;

    private void Start() {
    }

    private void Update() {
        if (Input.GetKeyDown(KeyCode.H)) {
            // The check runs on every press, so a camera that becomes active later still gets a
            // listener.
            if (brain.ActiveVirtualCamera.VirtualCameraGameObject.GetComponent<CinemachineImpulseListener>() == null) {
                brain.ActiveVirtualCamera.VirtualCameraGameObject.AddComponent<CinemachineImpulseListener>();
            }
            impulseSource.GenerateImpulse();
        }
    }
}
