/*
 * Lets inspector flags drive a particle system. Update plays or stops it when doParticles changes,
 * and swaps the shape module's skinned mesh once when changeMesh is set.
 */
using UnityEngine;

public class Cinematic_ParticleEmmiter_Helper : MonoBehaviour
{
    [SerializeField] private ParticleSystem ps;
    [SerializeField] private bool doParticles;
    private bool previusDoParticles;


    [SerializeField] private SkinnedMeshRenderer newMesh;

    ParticleSystem.ShapeModule psS;

    [SerializeField] private bool changeMesh;
    bool changeMeshStop;

    void Start()
    {
        // ShapeModule is a struct that still refers to ps, so assigning through this cached copy
        // changes the live system.
        psS = ps.shape;
    }

    // Update is called once per frame
    void Update()
    {
        // The flag is compared with the last value seen, so Play or Stop is called only on a
        // change and not every frame.
        if (doParticles != previusDoParticles)
        {
            previusDoParticles = doParticles;
            if (doParticles)
            {
                ps.Play();
            }
            else ps.Stop();

        }

        if (changeMesh && !changeMeshStop)
        {
            // This latch makes the mesh swap happen once; turning changeMesh off and on again does
            // nothing.
            changeMeshStop = true;
            psS.skinnedMeshRenderer = newMesh;
        }
    }
}
