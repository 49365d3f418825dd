using UnityEngine;

/// <summary>
/// Spins the object at x, y, z degrees per second.
/// </summary>
public class rotate : MonoBehaviour
{
    public float x;
    public float y;
    public float z;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    void FixedUpdate()
    {
        // Inside FixedUpdate, Time.deltaTime returns the fixed step, so the speed stays per
        // second.
        gameObject.transform.Rotate(x * Time.deltaTime,y * Time.deltaTime, z * Time.deltaTime);
    }
}
