/*
 * Defines an asset that maps each original clip to per-weapon replacements, where each weapon has
 * a full-health clip and a mid-health clip.
 */
using System;
using UnityEngine;

[Serializable]
public class WeaponAnimationLink
{
    public WeaponType Weapon;
    public AnimationClip FullHealthClip;
    public AnimationClip MidHealthClip;
}

[Serializable]
public class ArmsWithWeaponsAnimationLink
{
    public AnimationClip OriginalClip;

    /// <summary>
    /// Holds one entry per weapon for the same original clip.
    /// </summary>
    public WeaponAnimationLink[] ArmsAnimations;
}

[CreateAssetMenu(fileName = "New Arms Animation Overrides", menuName = "Arms Animation Overrides")]
public class ArmsAnimations : ScriptableObject
{
    public ArmsWithWeaponsAnimationLink[] animationOverrides;
}
