/*
 * Bounces a UI element endlessly between its anchored position and that position plus distance,
 * using the chosen ease curve, and cancels its tweens when destroyed.
 */
using UnityEngine;

public class LeanTweenBounce : MonoBehaviour
{
    public float time = 0.1f;
    public Vector3 distance;
    public LeanTweenType curve = LeanTweenType.easeInOutBack;

    void Start()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        LeanTween.move(GetComponent<RectTransform>(), rectTransform.anchoredPosition3D + distance, time).
            setEase(curve).setLoopPingPong(-1);
    }

    private void OnDestroy()
    {
        LeanTween.cancel(gameObject);
    }
}
