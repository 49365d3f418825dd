/*
 * Moves the object endlessly between its local start and toMove and back, with the chosen easing.
 */
using UnityEngine;

public class SceneTweenMove : MonoBehaviour
{
    public float time = 2;
    public Vector3 toMove;
    public LeanTweenType type;

    GameObject m_ownGO;

    void Awake()
    {
        m_ownGO = gameObject;
    }

    void OnDestroy()
    {
        m_ownGO = null;
    }

    void Start()
    {
        LeanTween.moveLocal(m_ownGO, toMove, time).setLoopPingPong(-1).setEase(type);
    }
}
