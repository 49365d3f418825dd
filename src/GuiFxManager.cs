using System;
using UnityEngine;

/// <summary>
/// Plays a screen effect animation by enum.
/// </summary>
public class GuiFxManager : MonoBehaviour
{
    private GuiFxAnimation m_currAnim;
    public GuiFxAnimation painFx;
    public GuiFxAnimation shadowFx;
    public enum Fx
    {
        PainFX,
        Shadow
    }

    /// <summary>
    /// onAnimEnd is never passed on; OnEndAnimation does nothing.
    /// </summary>
    public void PlayAnim(Fx fxToTrigger, Action onAnimEnd = null)
    {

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
        
        
    }
}
