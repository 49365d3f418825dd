/*
 * Controls a door through an Animator by playing an open or a closed state and reporting when it
 * has finished. Requests made before the Animator is ready are stored in currentAnimation and
 * m_normalizedTimeToPlay, and Update plays them on the first frame the Animator reports it is
 * initialized. After that, Update polls the requested state each frame and runs the stored
 * callback once the state is more than 95% played. SetInitialDoorStatus jumps straight to the end
 * pose, while SetDoorStatus plays the full transition.
 */
using UnityEngine;

public class AutomaticDoor : MonoBehaviour, IHintableCustomBehaviour {

    private HintableBehaviour hintable;
    public void Setup(HintableBehaviour hint, bool initialized) {
        hintable = hint;
    }

    public void SetInitialDoorStatus(bool isLocked)
    {
        // Normalized time 1 plays the state at its end, so the door appears already open or closed
        // with no visible motion. There is no callback, so Update only clears the pending state
        // once it is reached.
        if (!isLocked)
            currentAnimation = OnDoorOpenStateName;
        else
        {
            currentAnimation = OnDoorClosesStateName;
        }
        m_animEnd = false;
        m_normalizedTimeToPlay = 1;
        if (m_initializedAnimator)
            m_anim.Play(currentAnimation, m_layer, m_normalizedTimeToPlay);
    }

    private bool m_initializedAnimator = false;

    public void SetDoorStatus(bool isLocked, System.Action OnEndChangeStatus = null)
    {
        UnityEngine.Debug.Log("gameplayset ->"+isLocked);
        // Without an Animator nothing can play, so the caller's callback runs at once rather than
        // never.
        if (m_anim == null)
        {
            OnEndChangeStatus?.Invoke();
            return;
        }
        if (!isLocked)
            currentAnimation = OnDoorOpenStateName;
        else
        {
            currentAnimation = OnDoorClosesStateName;
        }
        // The callback is kept until Update sees the new state pass 95%. A second call before then
        // replaces it, and the earlier callback is not run.
        returnPacket = OnEndChangeStatus;
        m_normalizedTimeToPlay = 0;
        m_animEnd = false;
        if(m_initializedAnimator)
            m_anim.Play(currentAnimation, m_layer, 0);
    }

    public void TriggerAfterAction() {

    }

    public void TriggerBeforeAction() {

    }
    /// <summary>
    /// While this is false, Update keeps polling the current state for completion.
    /// </summary>
    bool m_animEnd = true;

    /// <summary>
    /// Empty means no state is pending. Update then skips both the deferred Play and the completion
    /// check.
    /// </summary>
    string currentAnimation = "";

    System.Action returnPacket;

    private void Start() {

    }

    /// <summary>
    /// Start point used by the deferred Play in Update: 1 for the initial status, 0 for an animated
    /// change.
    /// </summary>
    float m_normalizedTimeToPlay;

    public string OnDoorClosesStateName;

    public string OnDoorOpenStateName;

    public Animator m_anim;

    int m_layer;

    // Update is called once per frame
    void Update() {
        if (!m_anim) return;

        // Runs once, on the first frame the Animator is ready, and replays whatever was requested
        // earlier. The return delays the completion check until the next frame.
        if (!m_initializedAnimator && m_anim.isInitialized)
        {
            m_initializedAnimator = true;
            if (string.IsNullOrEmpty(currentAnimation))
                return;
            m_anim.Play(currentAnimation, m_layer, m_normalizedTimeToPlay);
            return;
        }


        if (currentAnimation == "")
            return;


        if (m_anim && !m_animEnd)
        {
            if (m_anim.GetCurrentAnimatorStateInfo(m_layer).IsName(currentAnimation))
            {
                // For example, with a 2-second state the callback fires about 1.9 seconds after it
                // starts.
                if (m_anim.GetCurrentAnimatorStateInfo(m_layer).normalizedTime > 0.95)
                {
                    currentAnimation = "";
                    returnPacket?.Invoke();
                    returnPacket = null;

                    m_animEnd = true;

                }
            }
        }

    }
}
