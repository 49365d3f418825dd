/*
 * Drives one Animation clip as the visible part of a hintable action and passes its progress on to
 * an optional child HintableBehaviour. Setup runs first with the owning hintable. On an
 * uninitialized pass it holds the clip frozen at speed 0 and hides the children. Otherwise it
 * jumps the clip to its end, disables the hintable and sends the children their setup signal.
 * TriggerBeforeAction replays the clip and raises a flag that Update polls until the clip ends,
 * then parks it on its last frame and activates the children.
 */
using UnityEngine;

public class ActionableAnimation : MonoBehaviour, IHintableCustomBehaviour
{
    public Animation m_actionableAnimation;
    public HintableBehaviour m_onActivateChildren;


    private HintableBehaviour m_hintable;
    private bool m_animationPlaying;
    private string m_animationName;

    public void Awake()
    {
        // Caches the clip name once because Setup and TriggerBeforeAction index the Animation by
        // it, so a clip must be assigned before Awake runs.
        m_animationName = m_actionableAnimation.clip.name;
    }
    #region Actions

    public void TriggerAfterAction()
    {
        
    }

    public void TriggerBeforeAction()
    {
        m_hintable.DisableHintableBehaviour();
        // Starting at 0.001 rather than 0 keeps the normalized time from reading exactly 0, which
        // Update treats as finished.
        m_actionableAnimation[m_animationName].time = 0.001f;
        m_actionableAnimation[m_animationName].speed = 1;
        m_actionableAnimation.Play();
        m_animationPlaying = true;
    }
    public void Setup(HintableBehaviour hintable, bool initialized)
    {
        
        m_hintable = hintable;
        // Just Uses in initial Frame
        if (!initialized)
        {
            if (m_actionableAnimation[m_animationName] != null)
            {
                m_actionableAnimation[m_animationName].speed = 0;
                m_actionableAnimation.Play();
            }
            m_onActivateChildren?.ParentActivationHideSignal();
            return;
        }
        string _animName = m_actionableAnimation.clip.name;
        float _animLength = m_actionableAnimation[_animName].length;
        // Setting time to the full length shows the final frame, and speed 0 then holds it there,
        // so the finished state appears without a replay.
        m_actionableAnimation[_animName].time = _animLength;
        if (m_actionableAnimation[m_animationName] != null) m_actionableAnimation[m_animationName].speed = 0;
        m_actionableAnimation.Play();
        m_hintable.DisableHintableBehaviour();
        m_onActivateChildren?.ParentSetupActivationSignal();
    }
    #endregion
    public void Start()
    {
        m_actionableAnimation.playAutomatically = false;
        m_animationPlaying = false;
    }
    public void Update()
    {
        if(m_animationPlaying)
        {
            string _animName = m_actionableAnimation.clip.name;
            float _animLength = m_actionableAnimation[_animName].length;
            float _animNormal = m_actionableAnimation[_animName].normalizedTime;
            // Ends when the normalized time reaches 1 or reads 0. The clip is then
            // parked on its last frame and the children are signalled.
            if (_animNormal >= 1f || _animNormal == 0)
            {
                m_animationPlaying = false;
                m_actionableAnimation.Stop();
                m_actionableAnimation[_animName].time = _animLength;
                m_onActivateChildren?.ParentActivationSignal();
            }
        }
    }
}
