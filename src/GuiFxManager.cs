/*
 * Plays one of two GUI effect animations and keeps one completion callback. PlayAnim stores the
 * callback and passes OnEndAnimation to the animation, which runs the stored callback once.
 */
using System;
using UnityEngine;

public class GuiFxManager : MonoBehaviour
{
    private GuiFxAnimation m_currAnim;
    private Action m_onAnimEnd;
    public GuiFxAnimation painFx;
    public GuiFxAnimation shadowFx;
    public enum Fx
    {
        PainFX,
        Shadow
    }

    /// <summary>
    /// onAnimEnd is stored and invoked by OnEndAnimation when the effect ends.
    /// </summary>
    public void PlayAnim(Fx fxToTrigger, Action onAnimEnd = null)
    {
        // A new call replaces any callback still waiting from an earlier effect.
        m_onAnimEnd = onAnimEnd;
        if (fxToTrigger == Fx.PainFX)
        {
            painFx.PlayAnimation(OnEndAnimation);
        }
        if (fxToTrigger == Fx.Shadow)
        {
            shadowFx.PlayAnimation(OnEndAnimation);
        }
    }

    public void OnEndAnimation()
    {
        // The field is cleared before the call, so a callback runs at most once and may start a
        // new effect with its own callback.
        Action callback = m_onAnimEnd;
        m_onAnimEnd = null;
        if (callback != null)
            callback();
    }
}
