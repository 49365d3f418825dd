/*
 * Every LateUpdate, re-reads Camera.main and turns this object to share the camera's forward and
 * up, so it always faces the view.
 */
using UnityEngine;

public class CameraFacingBillboard : MonoBehaviour
{
    public Camera m_Camera;

    //
    // Unity methods
    //

    public void Start()
    {
    }
    void LateUpdate()
    {
        m_Camera = Camera.main;
        transform.LookAt(transform.position + m_Camera.transform.rotation * Vector3.forward,
            m_Camera.transform.rotation * Vector3.up);
    }
}
