/*
 * Wall monster brain that, on death, deactivates a list of objects and detaches a separate
 * collider object from its parent, then activates it.
 */
using UnityEngine;

public class WallMonsterBrain : EnemyBrain
{
    public GameObject[] disabledObjectsAfterDeath;
    public GameObject UnparentCollider;

    public override void OnDestroy()
    {
        base.OnDestroy();
        disabledObjectsAfterDeath = null;
        UnparentCollider = null;
    }

    public void DisableAfterDeathObjects()
    {
        // Every entry in the array must be assigned, since each one is deactivated in turn.
        foreach (var gObject in disabledObjectsAfterDeath)
        {
            gObject.SetActive(false);
        }
    }

    public void CreateFakeCollider()
    {
        // Assigning the parent keeps the world position, so the freed collider stays where it was
        // and no longer follows the monster's hierarchy.
        UnparentCollider.transform.parent = null;
        UnparentCollider.SetActive(true);
    }
}
