/*
 * Shows the assigned blood object when EnableBlood is called.
 */
using UnityEngine;

public class ExtraCarolineDeathParticles : MonoBehaviour
{
    public GameObject blood;

    private void EnableBlood()
    {
        blood.SetActive(true);
    }
}
