using UnityEngine;
//Script for manging the blood VFX

public class BloodBehaviour : MonoBehaviour
{

    //Particles GO refs
    public GameObject FrontbloodParticle1;
    public GameObject FrontBloodParticle2;
    public GameObject BackbloodParticle1;
    public GameObject BackbloodParticle2;

    //Particle system ref
    private ParticleSystem particle1;
    private ParticleSystem particle2;
    private ParticleSystem particle3;
    private ParticleSystem particle4;
    private ParticleSystem headParticle;
    private ParticleSystem hipParticle;

    public GameObject HeadParticleGO;
    public GameObject HipParticleGO;


    void OnDestroy ()
    {
        FrontbloodParticle1 = null;
        FrontBloodParticle2 = null;
        BackbloodParticle1 = null;
        BackbloodParticle2 = null;
        particle1 = null;
        particle2 = null;
        particle3 = null;
        particle4 = null;
        headParticle = null;
        hipParticle = null;
        HeadParticleGO = null;
        HipParticleGO = null;

    }
    // Start is called before the first frame update
    void Start()
    {
        // Looked up once at start; a missing or null object leaves its slot null and later plays
        // skip it.
        particle1 = GetParticleSystem(FrontbloodParticle1);
        particle2 = GetParticleSystem(FrontBloodParticle2);
        particle3 = GetParticleSystem(BackbloodParticle1);
        particle4 = GetParticleSystem(BackbloodParticle2);
        headParticle = GetParticleSystem(HeadParticleGO);
        hipParticle = GetParticleSystem(HipParticleGO);
    }

    //Returns the particle system of a particle GO passed
    public ParticleSystem GetParticleSystem(GameObject particleGO)
    {
        if(particleGO != null)
            return particleGO.GetComponent<ParticleSystem>();

        return null;
    }

    //Enables front blood particle
    public void FrontBloodParticle()
    {
        Debug.LogWarning("PLAY FRONT BLOOD PARTICLE!!");
        PlayParticle(particle1);
        PlayParticle(particle2);

    }

    //Enables back blood particle
    public void BackBloodParticle()
    {
        Debug.LogWarning("PLAY BACK BLOOD PARTICLE!!");
        PlayParticle(particle3);
        PlayParticle(particle4);
    }

    //Plays head blood particle
    public void PlayHeadBloodParticle()
    {
        PlayParticle(headParticle);
    }

    //Plays hip blood particle
    public void PlayHipBloodParticle()
    {
        PlayParticle(hipParticle);
    }

    //Enables the particle system
    private void PlayParticle(ParticleSystem particle)
    {
        if(particle != null)
            particle.Play();
    }
}
