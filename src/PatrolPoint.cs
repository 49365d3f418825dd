/*
 * Marks a scene position and draws a red wire sphere of debugDrawRadius around it in the editor.
 */
using UnityEngine;

public class PatrolPoint : MonoBehaviour
{
    [SerializeField]
    private float debugDrawRadius = 1f;

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, debugDrawRadius);
    }
}
