using UnityEngine;

/// <summary>
/// Spins the object at degreesPerSecond (x, y, z) while isRotating is set.
/// </summary>
public class AutoRotate : MonoBehaviour
{
    public bool isRotating = false;
    public Vector3 degreesPerSecond = new Vector3(0f, 180f, 0f);

    void Update()
    {
        if (isRotating)
        {
            transform.Rotate(degreesPerSecond * Time.deltaTime);
        }
    }
}
