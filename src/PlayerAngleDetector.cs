/*
 * Tells whether the player, while inside this trigger, stands within DetectionAngle degrees of the
 * line from PositionZero toward PositionDirector, measured on the ground plane.
 */
using UnityEngine;

public class PlayerAngleDetector : MonoBehaviour
{
    public Transform PositionZero;
    public Transform PositionDirector;
    public float DetectionAngle = 45;
    private Transform Player;

    private void OnTriggerEnter(Collider other)
    {
        // The player is recognized by GameObject name alone, and while one is tracked, other
        // entries are ignored.
        if (Player == null && other.gameObject.name == "Player")
        {
            Player = other.transform;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (Player != null && other.gameObject.name == "Player")
        {
            Player = null;
        }
    }

    public bool OnAngle()
    {
        if (Player == null || PositionZero == null || PositionDirector == null)
        {
            return false;
        }

        Vector2 ZeroV2 = GetV2(PositionZero);
        Vector2 DirectorV2 = GetV2(PositionDirector);
        Vector2 PlayerV2 = GetV2(Player);
        float D = SegmentLength(ZeroV2, DirectorV2);
        float C = SegmentLength(ZeroV2, PlayerV2);
        float A = SegmentLength(DirectorV2, PlayerV2);
        float AP2 = Mathf.Pow(D, 2);
        float BP2 = Mathf.Pow(C, 2);
        float CP2 = Mathf.Pow(A, 2);
        // Law of cosines for the angle at PositionZero. Example: zero at the origin, director one
        // unit ahead and player at (1,1) give D 1, C √2 and A 1, so cos is 0.707 and the angle is
        // 45 degrees, which is not below the default 45. If the player stands on PositionZero, C
        // is zero and the NaN result makes the test false.
        float arcAngle = Mathf.Acos((AP2+BP2-CP2)/(2*D*C))* Mathf.Rad2Deg;
        if (arcAngle < DetectionAngle)
        {
            return true;
        }
        return false;
    }

    private Vector2 GetV2(Transform t)
    {
        var c = t.position;
        // Uses z and x and drops height, so vertical offsets never affect the angle.
        return new Vector2(c.z,c.x);
    }

    private float SegmentLength(Vector2 a, Vector2 b)
    {
        float A2 = Mathf.Pow(a.x - b.x,2);
        float B2 = Mathf.Pow(a.y - b.y,2);
        return Mathf.Sqrt(A2 + B2);
    }
}
