// Stand-in for LeanTween's LTDescr: one tween, shaped by chained calls and advanced by LeanTween's tick.
using System;
using UnityEngine;

public class LTDescr
{
    private enum LoopKind
    {
        Once,
        Restart,
        PingPong
    }

    private readonly int m_id;
    private readonly float m_time;
    private float m_delay;
    private float m_passed;
    private float m_ratio;
    private int m_direction = 1;
    private int m_loopCount;
    private LoopKind m_loopKind = LoopKind.Once;
    private bool m_completeOnRepeat;
    private bool m_paused;
    private bool m_started;
    private Func<float, float> m_ease = LeanTween.Linear;

    private Action<float> m_onUpdateFloat;
    private Action<float, float> m_onUpdateRatio;
    private Action<Vector3> m_onUpdateVector3;
    private Action<Color> m_onUpdateColor;
    private Action m_onComplete;

    // the GameObject the tween belongs to (null for a delayed call made without one)
    internal readonly GameObject gameObject;
    // the object the tween works on; once destroyed the tween is dropped
    internal readonly UnityEngine.Object target;
    internal bool removed;
    // reads the start values once the delay is over
    internal Action start;
    // applies the eased ratio (0 at the start, 1 at the end)
    internal Action<float> apply;

    internal LTDescr(int id, GameObject gameObject, UnityEngine.Object target, float time)
    {
        m_id = id;
        this.gameObject = gameObject;
        this.target = target;
        m_time = time;
    }

    public int id => m_id;

    public int uniqueId => m_id;

    public LTDescr setDelay(float delay)
    {
        m_delay = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        m_ease = LeanTween.EaseFor(easeType);
        return this;
    }

    public LTDescr setEaseInCubic()
    {
        return setEase(LeanTweenType.easeInCubic);
    }

    public LTDescr setEaseInOutBack()
    {
        return setEase(LeanTweenType.easeInOutBack);
    }

    public LTDescr setEaseOutQuad()
    {
        return setEase(LeanTweenType.easeOutQuad);
    }

    public LTDescr setEaseOutBounce()
    {
        m_ease = LeanTween.EaseOutBounce;
        return this;
    }

    // Plays the tween loopCount times from its start (-1: forever).
    public LTDescr setLoopCount(int loopCount)
    {
        m_loopCount = loopCount;
        if (m_loopKind == LoopKind.Once && (loopCount > 1 || loopCount < 0))
        {
            m_loopKind = LoopKind.Restart;
        }
        return this;
    }

    // Goes to the end and back loops times (-1: forever); each way takes the tween's time.
    public LTDescr setLoopPingPong(int loops = -1)
    {
        m_loopKind = LoopKind.PingPong;
        m_loopCount = loops < 0 ? -1 : loops * 2;
        return this;
    }

    // Runs again repeat times in all (-1: forever); the on-complete callback is called at each end.
    public LTDescr setRepeat(int repeat)
    {
        m_loopCount = repeat;
        if (m_loopKind == LoopKind.Once && (repeat > 1 || repeat < 0))
        {
            m_loopKind = LoopKind.Restart;
        }
        m_completeOnRepeat = true;
        return this;
    }

    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        m_onUpdateFloat = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Vector3> onUpdate, object onUpdateParam = null)
    {
        m_onUpdateVector3 = onUpdate;
        return this;
    }

    public LTDescr setOnUpdate(Action<Color> onUpdate)
    {
        m_onUpdateColor = onUpdate;
        return this;
    }

    // The callback gets the value and the un-eased fraction of the time passed (going back down on a ping-pong's way back).
    public LTDescr setOnUpdateRatio(Action<float, float> onUpdate)
    {
        m_onUpdateRatio = onUpdate;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        m_onComplete = onComplete;
        return this;
    }

    public LTDescr pause()
    {
        m_paused = true;
        return this;
    }

    public LTDescr resume()
    {
        m_paused = false;
        return this;
    }

    internal void UpdateFloat(float value)
    {
        m_onUpdateFloat?.Invoke(value);
        m_onUpdateRatio?.Invoke(value, m_ratio);
    }

    internal void UpdateVector3(Vector3 value, float eased)
    {
        m_onUpdateVector3?.Invoke(value);
        m_onUpdateFloat?.Invoke(eased);
    }

    internal void UpdateColor(Color value, float eased)
    {
        m_onUpdateColor?.Invoke(value);
        m_onUpdateFloat?.Invoke(eased);
    }

    internal void CallOnComplete()
    {
        m_onComplete?.Invoke();
    }

    // Advances the tween by dt seconds; returns once it has finished or been dropped.
    internal void Step(float dt)
    {
        if (target is object && target == null)
        {
            removed = true;
            return;
        }
        if (m_paused)
        {
            return;
        }
        if (m_delay > 0f)
        {
            m_delay -= dt;
            if (m_delay > 0f)
            {
                return;
            }
            dt = -m_delay;
            m_delay = 0f;
        }
        if (!m_started)
        {
            m_started = true;
            start?.Invoke();
        }

        m_passed += dt * m_direction;
        // the small margin keeps float sums of the frame steps from finishing a frame late
        bool atEnd = m_direction > 0 ? m_passed >= m_time - 1e-5f : m_passed <= 1e-5f;
        if (atEnd)
        {
            m_passed = m_direction > 0 ? m_time : 0f;
        }
        m_ratio = m_time > 0f ? m_passed / m_time : (m_direction > 0 ? 1f : 0f);
        apply?.Invoke(m_ease(m_ratio));
        if (!atEnd || removed)
        {
            return;
        }

        if (m_loopCount > 0)
        {
            m_loopCount--;
        }
        if (m_loopKind == LoopKind.Once || m_loopCount == 0)
        {
            removed = true;
            CallOnComplete();
            return;
        }
        if (m_completeOnRepeat)
        {
            CallOnComplete();
        }
        if (m_loopKind == LoopKind.PingPong)
        {
            m_direction = -m_direction;
        }
        else
        {
            m_passed = 0f;
        }
    }
}
