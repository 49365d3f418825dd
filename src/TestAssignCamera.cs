/*
 * An editor context-menu command that points the Canvas at the main camera with a plane distance
 * of 1.
 */
using UnityEngine;

public class TestAssignCamera : MonoBehaviour
{
    public Camera camera;
    [ContextMenu("Camera")]
    void Assign()
    {
        camera = Camera.main;
        GetComponent<Canvas>().worldCamera = camera;
        GetComponent<Canvas>().planeDistance = 1;
    }
}
