/*
 * Flickers a UI element forever: after a random wait of 5 to 9 whole seconds, its alpha ping-pongs
 * to zero and back, then the cycle restarts.
 */
using UnityEngine;

public class LeanTweenAnimationFlicker : MonoBehaviour
{
    void Awake()
    {
        Flickering(0.0f, .05f);
    }

    private void Flickering(float to, float time)
    {

        float wait = Random.Range(5, 10);

        LeanTween.alpha(GetComponent<RectTransform>(), to, time).setLoopPingPong(2).setEaseInCubic().
            setDelay(wait).
            setOnComplete(() => Flickering(to, time));
    }

}
