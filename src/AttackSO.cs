/*
 * One attack's settings as a data asset, made from the Create menu.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Attack", menuName = "Attack", order = 1)]
public class AttackSO : ScriptableObject
{
    public string aName;
    public HitTypes.HitType hitType;
    public Animation anim;
    public bool isDeadAttack;
    public string deadComboName;
    public float damage;
    public AudioClip Sound;
    /// <summary>
    /// Hits and misses each get an animation and a timer.
    /// </summary>
    public Animation animOnHit, animOnMiss;
    public float timerOnHit, timerOnMiss;
}
