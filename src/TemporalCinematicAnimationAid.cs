/*
 * Each time the object is enabled, it starts the named clip and then disables itself.
 */
using UnityEngine;

public class TemporalCinematicAnimationAid : MonoBehaviour
{
    [SerializeField]
    Animator anim;

    [SerializeField]
    string clip;

    private void OnEnable()
    {
        anim.Play(clip);
        gameObject.SetActive(false);
    }

}
