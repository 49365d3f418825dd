/*
 * Asset data for one hit: type, animation, front flag, position and Z angle offsets, blood prefab
 * and sound.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Hit", menuName = "Hit", order = 1)]
public class HitSO : ScriptableObject
{
    public HitTypes.HitType type;
    public Animation anim;
    public bool isFront;
    public Vector3 deltaPos;
    public float detlaAngZ;
    public GameObject prefabBlood;
    public Transform prefabBRefPos;
    public AudioClip Sound;
}
