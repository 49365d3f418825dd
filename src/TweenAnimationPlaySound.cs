/*
 * As a tween step, plays the chosen sound at full volume with no position, and ending defers to
 * the base class.
 */
using Sirenix.OdinInspector;
using System.Collections;

public class TweenAnimationPlaySound : BaseTweenAnimation
{
    [ValueDropdown(nameof(GetSFXList), IsUniqueList = true)]
    public string sfxID;

    public override void RunTween(string data)
    {
        SFXManagerProxy.Instance.PlaySFX(sfxID, 1.0f);
    }

    public override void EndTween()
    {
        base.EndTween();
    }

    private IEnumerable GetSFXList()
    {
        yield return null;
    }
}
