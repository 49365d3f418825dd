/*
 * Shakes the object endlessly. Each step resets it to the local origin and tweens it toward
 * Vector3.one times a random r between 0 and distance, then starts the next step.
 */
using UnityEngine;

public class LeanTweenJumpscareTest : MonoBehaviour
{
    private GameObject m_ownGo;

    private void Awake()
    {
        m_ownGo = this.gameObject;
    }

    private void OnDestroy()
    {
        m_ownGo = null;
    }

    private void Start()
    {
        Wiggle(.5f, 0.03f);
    }


    public void Wiggle(float distance, float time)
    {
        gameObject.transform.localPosition = Vector3.zero;

        float random = Random.Range(0.0f, distance);

        LeanTween.moveLocal(m_ownGo, Vector3.one * random, time).setOnComplete(() => Wiggle(distance, time));

    }
}
