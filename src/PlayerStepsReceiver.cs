/*
 * Plays footstep sounds for the player based on the floor under each foot. Setup finds the foot
 * bones by name among the parent's descendants. Each trigger casts a ray down from a foot against
 * floorLayer, reads the floorSound type on the collider it hits, and plays "<type>Step" at a
 * random pitch through GlobalSFXManager. Regular steps use the monolithic SFX call with a left or
 * right clip id. Backdash steps use the plain SFX call with a longer ray and no height offset.
 * floorSound marks floor colliders with their sound type, and Vector3andSpace pairs a vector with
 * a Space that defaults to Self.
 */
using UnityEngine;

public class floorSound : MonoBehaviour
{
    public FloorSoundType soundTipe;  
}

[System.Serializable]
public class Vector3andSpace
{
    public Vector3 value;
    public Space space = Space.Self;
}

public class PlayerStepsReceiver : MonoBehaviour {

    public float raySize = 2;
    public LayerMask floorLayer;
    public float YPosition = 0.25f;

    public string leftFootBone;
    public string rightFootBone;

    GameObject leftFoot;
    GameObject rightFoot;

    [HideInInspector]
    public GlobalSFXManager sfxManager;

    /// <summary>
    /// Set only by Setup. Until then every trigger returns without casting.
    /// </summary>
    bool isInitialized;

    public void Setup(GlobalSFXManager sfxManager) {
        isInitialized = true;
        this.sfxManager = sfxManager;
        // Searches the whole hierarchy under the parent, including the parent itself. When several
        // transforms share a bone name, the last one found is used. A bone name that matches
        // nothing leaves its foot null.
        Transform[] allChildren = gameObject.transform.parent.gameObject.GetComponentsInChildren<Transform>();
        
        foreach (Transform child in allChildren) {
            if (leftFootBone == child.gameObject.name) {
                leftFoot = child.gameObject;
            }
            if (rightFootBone == child.gameObject.name) {
                rightFoot = child.gameObject;
            }
        }
    }


    public void TriggerStepNotMonolithic(Vector3 position, bool isLeft)
    {

        if (!isInitialized)
            return;

        RaycastHit hit;
        // Does the ray intersect any objects excluding the player layer
        if (Physics.Raycast(position + new Vector3(0,0,0), transform.TransformDirection(Vector3.down), out hit, raySize * 5, floorLayer))
        {
            floorSound floorHitted;
            floorHitted = hit.collider.GetComponent<floorSound>();

            // Floors without a floorSound component make no sound.
            if (floorHitted == null)
                return;

            FloorSoundType floorType = floorHitted.soundTipe;

            // The manager is looked up from the PlayerController on the parent only when Setup did
            // not supply one.
            if (sfxManager == null)
            {
                sfxManager = transform.parent.GetComponent<PlayerController>().GetSFXManager();
            }

            // A uniform pitch between 0.93 and 1.07 varies each step by up to 7%.
            float randomPitch = UnityEngine.Random.Range(0.93f, 1.07f);

            sfxManager.PlaySFXWithLocation(floorType.ToString() + "Step", gameObject, 1, false, randomPitch, sfxManager.stepsSFXGroup);
        }
    }

    public void TriggerStep(Vector3 position, bool isLeft) {

        if (!isInitialized)
            return;

        RaycastHit hit;
        // Does the ray intersect any objects excluding the player layer
        if (Physics.Raycast(position + new Vector3(0, YPosition, 0), transform.TransformDirection(Vector3.down), out hit, raySize, floorLayer)) {
            floorSound floorHitted;
            floorHitted = hit.collider.GetComponent<floorSound>();
            
            if (floorHitted == null)
                return;

            FloorSoundType floorType = floorHitted.soundTipe;

            if (sfxManager == null) {
                sfxManager = transform.parent.GetComponent<PlayerController>().GetSFXManager();
            }

            float randomPitch = UnityEngine.Random.Range(0.93f, 1.07f);

            // Left and right steps use different clip ids. The floor type selects the step set
            // passed next to them.
            string soundToPlay = isLeft ? "PasoIzquierdo" : "PasoDerecho";

            sfxManager.PlayMonolithicSFXWithLocation(soundToPlay, floorType.ToString() + "Step", gameObject, 1, false, randomPitch, sfxManager.stepsSFXGroup);


        }
    }

    /// <summary>
    /// Require Setup to have found the matching bone, because the foot field is used without a null
    /// check.
    /// </summary>
    public void TriggerStepLeft() {
        TriggerStep(leftFoot.transform.position, true);
    }
    public void TriggerStepRight() {
        TriggerStep(rightFoot.transform.position, false);
    }


    /// <summary>
    /// Backdash steps take the non-monolithic path, with the longer ray and no height offset.
    /// </summary>
    public void TriggerStepLeftBackdash()
    {
        Debug.Log("Step??");
        TriggerStepNotMonolithic(leftFoot.transform.position,true);
    }

    public void TriggerStepRightBackdash()
    {
        Debug.Log("Step??");
        TriggerStepNotMonolithic(rightFoot.transform.position,false);
    }

}
