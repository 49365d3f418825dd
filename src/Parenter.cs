/*
 * Lets an object carry anything tagged Player. While the player touches it, through a collision or
 * a trigger as typeOfParenting selects, the player becomes its child and moves with it. When
 * contact ends, the player is detached to the scene root.
 */
using UnityEngine;

public class Parenter : MonoBehaviour
{
    public TypeOfParenting typeOfParenting;

    public enum TypeOfParenting
    {
        OnCollision, OnTrigger
    }

    void OnCollisionEnter(Collision collision)
    {
        if (!collision.gameObject.CompareTag("Player")) {return;}
        if (typeOfParenting == TypeOfParenting.OnCollision) {collision.transform.parent = transform;}
    }

    void OnCollisionExit(Collision collision)
    {
        if (!collision.gameObject.CompareTag("Player")) {return;}
        // The parent is set to null here, not restored to whatever it was before.
        if (typeOfParenting == TypeOfParenting.OnCollision) {collision.transform.parent = null;}
    }

    void OnTriggerEnter(Collider other)
    {
        if (!other.CompareTag("Player")) {return;}
        if (typeOfParenting == TypeOfParenting.OnTrigger) {other.transform.parent = transform;}
    }

    void OnTriggerExit(Collider other)
    {
        if (!other.CompareTag("Player")) {return;}
        if (typeOfParenting == TypeOfParenting.OnTrigger) {other.transform.parent = null;}
    }
}
