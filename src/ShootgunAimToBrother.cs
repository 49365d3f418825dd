/*
 * Each LateUpdate turns transforms a and b to face each other, except while the player's Animator
 * is in the Reload state on layer 2, in a hit state on layer 0, or has Grabbed or Dead set. The
 * Animator is found once in Start, on the object named Player. Running in LateUpdate applies the
 * rotation after animation has posed the transforms for the frame.
 */
using UnityEngine;

public class ShootgunAimToBrother : MonoBehaviour
{
    [SerializeField]
    private Transform a;

    [SerializeField]
    private Transform b;

    [SerializeField, ShowOnly]
    private bool inRecharge;
    private bool inHit;

    private Animator playerAnimator;

    void Start()
    {
        var go = GameObject.Find("Player");
        playerAnimator = go.GetComponentInChildren<Animator>();
    }

    void LateUpdate()
    {
        // normalizedTime counts loops, so <= 5 holds for the first five plays of the Reload state.
        inRecharge = playerAnimator.GetCurrentAnimatorStateInfo(2).IsName("Reload") &&
                     playerAnimator.GetCurrentAnimatorStateInfo(2).normalizedTime <= 5;

        inHit = playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("HitFront") ||
                playerAnimator.GetCurrentAnimatorStateInfo(0).IsName("HitBehind") ||
                playerAnimator.GetBool("Grabbed") ||
                playerAnimator.GetBool("Dead");

        if(!inRecharge && !inHit) {
            
            Vector3 AToB = (b.position - a.position).normalized;
            Vector3 BToA = (a.position - b.position).normalized;

            a.rotation = Quaternion.LookRotation(new Vector3(AToB.x, AToB.y, AToB.z));
            b.rotation = Quaternion.LookRotation(new Vector3(BToA.x, BToA.y, BToA.z));
        }
    }
}
