/*
 * Shows a sprite hint that pulses in scale while it is active. Activation starts a LeanTween
 * ping-pong scale loop and turns the renderer on 0.5 s later through Invoke. HideHint cancels both
 * the loop and the pending reveal, restores the starting scale and hides the sprite.
 */
using UnityEngine;

public class GrabbedButtonHint : MonoBehaviour
{
    private SpriteRenderer hintRenderer;

    /// <summary>
    /// Overwritten in Start with the object's actual local scale, so this initial value is only a
    /// placeholder until then.
    /// </summary>
    private Vector3 minScaleSize = new Vector3(0.13f, 0.13f, 0.13f);
    public Vector3 maxScaleSize = new Vector3(0.15f, 0.15f, 0.15f);

    public float loopTime = 0.1f;
    private int m_scaleTweenId = -1;
    public LeanTweenType easingType = LeanTweenType.easeInOutBack;

    private void Start()
    {
        hintRenderer = GetComponent<SpriteRenderer>();
        minScaleSize = transform.localScale;
        hintRenderer.enabled = false;
    }

    [ContextMenu("ActivateChangeSizeLoop")]
    public void ActivateChangeSizeLoop()
    {
        // Skips the call if the loop is already running, so repeated activations never stack
        // tweens.
        if (LeanTween.isTweening(m_scaleTweenId))
            return;

        Invoke("ActivateRenderer", 0.5f);
        
        // Each ping-pong leg lasts loopTime / 2, so one full grow-and-shrink cycle takes loopTime
        // (0.05 s out and 0.05 s back with the default).
        m_scaleTweenId = LeanTween.scale(this.gameObject, maxScaleSize, loopTime / 2f).setEase(easingType).setLoopPingPong().id;
    }

    private void ActivateRenderer()
    {
        hintRenderer.enabled = true;
    }

    [ContextMenu("HideHint")]
    public void HideHint()
    {
        if (LeanTween.isTweening(m_scaleTweenId))
            LeanTween.cancel(m_scaleTweenId);

        CancelInvoke("ActivateRenderer");
        this.transform.localScale = minScaleSize;
        hintRenderer.enabled = false;
    }
}
