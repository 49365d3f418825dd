/*
 * Default tween component: RunTween does nothing and EndTween only clears isTweening, the flag a
 * controller such as LeanTweenActorAnimator polls; Awake caches the own GameObject and OnDestroy
 * drops it.
 */
using UnityEngine;

public class BaseTweenAnimation : MonoBehaviour
{
    [HideInInspector]
    public bool isTweening = false;

    [HideInInspector]
    public int currentTween;

    public bool shouldLoop = false;

    public bool isOneShot = false;

    protected GameObject m_ownGO;

    public virtual void RunTween(string data = null)
    {

    }

    public virtual void EndTween()
    {
        isTweening = false;
    }

    public virtual void Awake()
        {
        m_ownGO = gameObject;
        }

    public virtual void OnDestroy()
        {
        m_ownGO = null;
        }
}
