using UnityEngine;

#if UNITY_EDITOR
using UnityEditor;

#endif

public class DrawBoundingBox : MonoBehaviour
{
#if UNITY_EDITOR
    void OnDrawGizmosSelected()
    {
        var rbounds = GetComponent<Renderer>().bounds; //updates renderer bounds
        var bounds = new Bounds(transform.position, rbounds.size);

        Vector3 v3Center = bounds.center;
        Vector3 v3Center_right = v3Center + (transform.right * 1f);
        Vector3 v3Center_forward = v3Center + (transform.forward * 1f);

        var v3Front = new Vector3(bounds.min.x, bounds.min.y, bounds.max.z);
        var v3Back = new Vector3(bounds.max.x, bounds.min.y, bounds.min.z);

        var v3Right = new Vector3(bounds.max.x, bounds.min.y, bounds.max.z);
        var v3Left = new Vector3(bounds.min.x, bounds.min.y, bounds.min.z);

        Debug.DrawLine(v3Front, v3Back, Color.red);
        Debug.DrawLine(v3Left, v3Right, Color.red);
        Debug.DrawLine(v3Left, v3Center, Color.red);
        Debug.DrawLine(v3Center, v3Right, Color.blue);
        Debug.DrawLine(v3Center, v3Center_right, Color.green);
        Debug.DrawLine(v3Center, v3Center_forward, Color.white);
    }
#endif
}
