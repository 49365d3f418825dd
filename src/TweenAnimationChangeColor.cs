/*
 * Sets targetLight to targetColor through a 0.01-second LeanTween value whose update callback
 * assigns the colour directly, so the change is effectively immediate rather than blended.
 */
using UnityEngine;
public class TweenAnimationChangeColor : BaseTweenAnimation
{
    public Light targetLight;
    public Color targetColor;
    private GameObject m_targetLightGO;

    public override void Awake()
    {
        base.Awake();
        // Caches the light's GameObject as the tween owner, so targetLight must be assigned before
        // Awake.
        m_targetLightGO = targetLight.gameObject;
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
        m_targetLightGO = null;
        targetLight = null;
    }

    void Start()
    {
    }

    public override void RunTween(string data = null)
    {
        LTDescr descr = LeanTween.value(m_targetLightGO, color, 0f, 1f, .01f);
        descr.setOnComplete(()=> isTweening = false);
        currentTween = descr.id;
        isTweening = true;
    }

    public override void EndTween()
    {
        base.EndTween();
    }

    private void color(float val, float ratio)
    {
        targetLight.color = targetColor;
    }
}
