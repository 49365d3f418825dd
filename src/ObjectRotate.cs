/*
 * Swings the object's rotation back and forth between its starting angles and endAngles, easing
 * each swing.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    public float speed = 0.5f;
    public Vector3 endAngles;

    Vector3 startAngles;

    // Use this for initialization
    void Start()
    {
        startAngles = transform.eulerAngles;
    }

    // Update is called once per frame
    void Update()
    {
        // PingPong runs 0 to 1 and back; at speed 0.5 one swing takes two seconds.
        float pingpong = Mathf.PingPong(Time.time * speed, 1);
        pingpong = Mathf.SmoothStep(0, 1.0f, pingpong);
        Vector3 vectorLerp = Vector3.Slerp(startAngles, endAngles, pingpong);
        transform.eulerAngles = vectorLerp;
    }
}
