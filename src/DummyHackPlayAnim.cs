/*
 * Plays a named Animator state when enabled. Once more than 0.05 seconds have passed, it plays the
 * state again and then deactivates both its GameObject and itself.
 */
using UnityEngine;

public class DummyHackPlayAnim : MonoBehaviour
{
    public string animationName;
    public Animator anim;

    private float totalTime;
    private float initTime = 0.05f;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    private void Update()
    {
        // totalTime is never reset, so after a re-enable the first Update replays the state and
        // deactivates at once.
        totalTime += Time.deltaTime;
        if(totalTime > initTime)
        {
            anim.Play(animationName);
            gameObject.SetActive(false);
            enabled = false;
        }
    }

    private void OnEnable()
    {
        anim.Play(animationName);
    }
}
