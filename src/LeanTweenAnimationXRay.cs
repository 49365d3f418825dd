/*
 * Animates an X-ray overlay. This element's RectTransform cycles through the sprites every 0.05 s
 * forever, while raySprite starts transparent, ping-pongs along Y and keeps fading in and out.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeanTweenAnimationXRay : MonoBehaviour
{
    public Sprite[] sprites;
    public Image raySprite;
    public float raySpeed;

    void Awake()
    {
        XRaysSequence();
    }

    private void OnDestroy()
    {
        sprites = null;
        raySprite = null;
    }

    private void XRaysSequence()
    {
        raySprite.color = new Color(raySprite.color.r, raySprite.color.g, raySprite.color.b, 0);

        LeanTween.play(GetComponent<RectTransform>(), sprites, 0.05f).setLoopCount(-1);
        LeanTween.moveY(raySprite.GetComponent<RectTransform>(), -300, raySpeed).setLoopPingPong(-1);

        Alpha();
    }

    private void Alpha()
    {
        // Ping-pongs to 0.85 alpha and back, each leg lasting raySpeed / 2; the completion
        // callback then starts the next fade.
        LeanTween.alpha(raySprite.GetComponent<RectTransform>(), 0.85f, raySpeed / 2).setLoopPingPong(1).setOnComplete(Alpha);
    }
}
