/*
 * Component whose only method, Start, has an empty body.
 */
using UnityEngine;

public class switch_disableCameraEffects : MonoBehaviour
{
    void Start()
    {
    }
}
