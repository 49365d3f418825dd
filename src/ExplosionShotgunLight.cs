/*
 * Turns on the assigned light object each time this component is enabled.
 */
using UnityEngine;

public class ExplosionShotgunLight : MonoBehaviour
{
    public GameObject light;

    private void OnEnable()
    {
        light.SetActive(true);
    }
}
