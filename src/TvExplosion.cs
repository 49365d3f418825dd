/*
 * Breaks a TV, either with an explosion or instantly. Both paths swap the intact screen for the
 * broken one, skipping unassigned objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class TvExplosion : MonoBehaviour
{
    public List<Rigidbody> BrokenPieces;

    public Transform explosionTransform;

    public float minForce = 10.0f;

    public float maxForce = 45.0f;

    public float radius = 10.0f;

    public GameObject Particle;

    public GameObject brokenScreenLeft;

    public GameObject NoDamageScreen;

    [ContextMenu("Explode")]
    public void Explode()
    {
        if(Particle != null)
        {
            Particle.SetActive(true);
        }

        if (brokenScreenLeft != null)
        {
            brokenScreenLeft.SetActive(true);
        }

        if (NoDamageScreen != null)
        {
            NoDamageScreen.SetActive(false);
        }

        // The sound is played at this object's position before the pieces fly.
        SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("explosion", "SewerRoomM_TvBreaks", gameObject, 1f, false, 1f, null, false, 0f);

        foreach (Rigidbody item in BrokenPieces)
        {
            if (item == null) continue;

            // Pieces must stop being kinematic, or the explosion force has no effect.
            item.isKinematic = false;
            // Force is chosen per piece between minForce and maxForce, here 10 to 45, and it fades
            // with distance out to radius.
            item.AddExplosionForce(Random.Range(minForce, maxForce), explosionTransform.position,radius);
            // Each piece is destroyed five seconds later.
            Destroy(item.gameObject, 5);
        }
    }

    /// <summary>
    /// Produces the broken look without sound or physics. The pieces are deactivated instead of
    /// thrown.
    /// </summary>
    public void SetTvBrokenImmediately()
    {

        if (brokenScreenLeft != null)
        {
            brokenScreenLeft.SetActive(true);
        }

        if (NoDamageScreen != null)
        {
            NoDamageScreen.SetActive(false);
        }

        foreach (Rigidbody item in BrokenPieces)
        {
            if (item == null) continue;

            item.gameObject.SetActive(false);
        }
    }



}
