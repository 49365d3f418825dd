/*
 * Asset listing, per weapon, the front and back hit clips an enemy plays.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Enemy Reactions To Damage ", menuName = "Enemies/EnemyReactionToDamage")]
public class EnemyReactionsToDamageSO : ScriptableObject
{
    public ReactionData[] Reactions;
}
