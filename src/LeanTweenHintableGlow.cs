/*
 * Makes a hint sprite blink. It starts fully transparent, and a delayed call repeats every pause
 * seconds. Each call fades the alpha up to maxAlpha and back and runs a scale tween to the
 * sprite's current scale.
 */
using UnityEngine;

public class LeanTweenHintableGlow : MonoBehaviour
{
    private float pause = 2.5f;
    private float maxAlpha = 0.45f;
    private float blinkTime = 0.1f;
    SpriteRenderer sprite;
    int id;
    // Start is called before the first frame update
    void Start()
    {
        sprite = GetComponent<SpriteRenderer>();
        sprite.color = new Color(sprite.color.r, sprite.color.g, sprite.color.b, 0);
        // Clears any tweens left on this object before the repeating call is scheduled.
        KillTween();
        id = LeanTween.delayedCall(gameObject, pause, () => {
            LeanTween.alpha(gameObject, maxAlpha, blinkTime).setDelay(0.5f).setLoopPingPong(2);
            LeanTween.scale(gameObject, gameObject.transform.localScale, blinkTime).setDelay(0.5f).setLoopPingPong(2);
        }).setRepeat(-1).id;
    }

    void KillTween()
    {
        LeanTween.cancel(gameObject);
    }

    private void OnDestroy()
    {
        sprite = null;
        KillTween();
    }

}
