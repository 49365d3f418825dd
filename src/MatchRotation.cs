/*
 * Each frame, copies the chosen local Euler angle axes from a reference object onto this
 * transform, optionally negated, and leaves the other axes as they were. With matchY and reverseY
 * set and a reference y of 30, this object's y becomes -30, which Unity reports back as 330.
 */
using UnityEngine;
public class MatchRotation : MonoBehaviour
{
    public GameObject reference; // El objeto que tiene la rotación deseada

    public bool matchX = false;
    public bool matchY = false;
    public bool matchZ = false;

    public bool reverseX = false;
    public bool reverseY = false;
    public bool reverseZ = false;

    // Update is called once per frame
    void Update()
    {
        Vector3 referenceRotation = reference.transform.localEulerAngles;

        float x = matchX ? (reverseX ? -referenceRotation.x : referenceRotation.x) : transform.localEulerAngles.x;
        float y = matchY ? (reverseY ? -referenceRotation.y : referenceRotation.y) : transform.localEulerAngles.y;
        float z = matchZ ? (reverseZ ? -referenceRotation.z : referenceRotation.z) : transform.localEulerAngles.z;

        transform.localEulerAngles = new Vector3(x, y, z);
    }
}
