/*
 * When a Player-tagged collider enters this trigger, the linked box takes this trigger's side;
 * every entry is logged.
 */
using UnityEngine;

public class SetBoxAttackImpulseSide : MonoBehaviour
{
    public BoxAttackWithImpulse box;

    public BoxAttackWithImpulse.Side side;

    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.tag + other.name);

        if(other.CompareTag("Player"))
           box.side = side;
    }
}
