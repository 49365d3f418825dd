/*
 * Defines an asset that pairs original animation clips with replacement clips, as an
 * inspector-editable array of links.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AnimationLink
{
    public AnimationClip originalClip;
    public AnimationClip overrideClip;
}

[CreateAssetMenu(fileName = "New Animation Overrides", menuName = "Animation Overrides")]
public class AnimationOverrides : ScriptableObject
{
    public AnimationLink[] Overrides;
}
