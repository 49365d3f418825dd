/*
 * Contract for detectors that receive a detection level, heard and seen flags and the player, and
 * that expose the enemy's eye position.
 */
using UnityEngine;
using UnityEngine.Events;

public interface ColliderSubscriptionInterface
{
    void ReceiveCollitionDetection(int level, bool isHeard, bool isSeen, PlayerController target);
    Vector3 GetEnemyEyesPosition();
    GameObject GetDetectorGameObject();
}
