using Cinemachine;
using UnityEngine;

public class CinemachineColliderCompoundBox : MonoBehaviour
{
    public BoxCollider[] colliderList;
    /// <summary>
    /// Check if a point is located inside the volume defined by the colliders.
    /// </summary>
    /// <param name="point"></param>
    /// <returns></returns>
    public bool Contains(Vector3 point)
    {
        // An empty list gives false, and a null entry throws.
        var inCoundingBox = false;
        foreach (var box in colliderList)
        {
            if (IsInsideBoxCollider(point, box))
            {
                inCoundingBox = true;
                break;
            }
        }
        return inCoundingBox;
    }
    /// <summary>
    /// Edges are exclusive, so a point exactly on a face counts as outside. The box transform's
    /// rotation and scale are taken into account.
    /// </summary>
    public bool IsInsideBoxCollider(Vector3 p_Point, BoxCollider p_Box)
    {
        // Transform point into box local space
        p_Point = p_Box.transform.InverseTransformPoint(p_Point) - p_Box.center;

        float _HalfX = (p_Box.size.x * 0.5f);
        float _HalfY = (p_Box.size.y * 0.5f);
        float _HalfZ = (p_Box.size.z * 0.5f);

        if (p_Point.x < _HalfX && p_Point.x > -_HalfX &&
            p_Point.y < _HalfY && p_Point.y > -_HalfY &&
            p_Point.z < _HalfZ && p_Point.z > -_HalfZ)
            return true;
        else
            return false;
    }
}
