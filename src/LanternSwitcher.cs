/*
 * Toggles the lantern's mesh and light objects; SetLanternMesh also switches the lights off, and
 * only SetLightsStates turns them on.
 */
using UnityEngine;

public class LanternSwitcher : MonoBehaviour
{
    public GameObject meshTargets;
    public GameObject lightTargets;

    public void SetLanternMesh(bool value)
    {
        meshTargets.SetActive(value);
        lightTargets.SetActive(false);
    }

    public void SetLightsStates(bool value)
    {
        lightTargets.SetActive(value);
    }
}
