/*
 * Holds this scene's references to the Cinemachine brain, main virtual camera and gameplay camera
 * effects component.
 */
using Cinemachine;
using UnityEngine;

public class CameraGameplayRefs : MonoBehaviour
{
    public CinemachineBrain SceneCamera;
    public CinemachineVirtualCameraBase MainVirtualCamera;
    public GameplayCameraEffects CameraEffectsManager;

    void Start()
    {
        
    }
}
