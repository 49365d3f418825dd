/*
 * Serialized pairing of a weapon type with front and back hit clips.
 */
using System;
using UnityEngine;
[System.Serializable]
public class ReactionData
{
    public WeaponType weapon;
    public AnimationClip hitAnimationFront;
    public AnimationClip hitAnimationBack;
}
