/*
 * As a tween step, plays the chosen sound at the object held in the base class's m_ownGO, and
 * ending defers to the base class.
 */
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;

public class TweenAnimationTriggerSFX : BaseTweenAnimation
{
    [ValueDropdown(nameof(GetSFXList))]
    public string sfxID;

    private IEnumerable GetSFXList()
    {
        yield return null;
    }

    public override void RunTween(string data)
    {
        SFXManagerProxy.Instance.PlaySFXWithLocation(sfxID, m_ownGO);
    }

    public override void EndTween()
    {
        base.EndTween();
    }
}
