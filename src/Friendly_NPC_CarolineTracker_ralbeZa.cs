using UnityEngine;

/// <summary>
/// Turns the NPC's head toward the character through animator floats whenever the character is
/// close.
/// </summary>
public class Friendly_NPC_CarolineTracker_ralbeZa : MonoBehaviour
{
    [SerializeField] private Animator npcAnim; // Just a reference to this NPCs animator

    [SerializeField] private Transform carolinePos; // Reference to Character
    [SerializeField] private float npcEyeHeight = 1.62f; // Adjustable eye height based on NPC;
    private float carolineEyeHeight = 1.62f; // You can change this to adjust the eye height for Caroline
    [SerializeField] private float followThreshold = 3.5f; // Caroline needs to be within 3.5 meters before the NPC will actively track the character

    [SerializeField] private float eyeHeadSpeed = 3.5f; // Adjustable tacking speed

    private Vector3 eyePositionNPC;
    private Vector3 eyePositionCaroline;

    private void Update()
    {
        // Calculating this NPC's eye's height and Caroline's eyeheight
        eyePositionNPC = this.transform.position + this.transform.up.normalized * npcEyeHeight;
        eyePositionCaroline = carolinePos.position + carolinePos.up.normalized * carolineEyeHeight;

        // passing follow bool to method below, so we can control tracking state and get around a weird bug
        GetAndFeedAngles(InFolloDistaceAndPosition());
    }

    private bool InFolloDistaceAndPosition()
    {
        // Distance is measured from the NPC's eyes to the character's feet, not eye to eye.
        if (Vector3.Distance(carolinePos.position, eyePositionNPC) < followThreshold) // Check if Caroline's position is within follow distance of the NPC's eyes
            return true;
        else
            return false;
    }

    private void GetAndFeedAngles(bool follow)
    {
        float yaw = npcAnim.GetFloat("yAngle"); 
        float pitch = npcAnim.GetFloat("xAngle");

        // Points from the character's eyes to the NPC's eyes, so the angles below describe that
        // direction.
        Vector3 normalCaroline = (eyePositionNPC - eyePositionCaroline).normalized; // Normal from Caroline's eye to NPC's eye

        // Acos of the y part gives 90 when level, so subtracting 90 gives 0 for eyes at the same
        // height; out of range the target is 0, which recentres the head.
        float tarYaw = follow ? Mathf.Acos(normalCaroline.y / normalCaroline.magnitude) * Mathf.Rad2Deg - 90f : 0.0f; // Vertical angle from Caroline's eye to NPC's Eye
        // Measured against the NPC's right, for example 90 when straight ahead gives 0, so the
        // sign tells left from right.
        float tarPitch = follow ? Vector3.Angle(this.transform.right, new Vector3(normalCaroline.x, 0.0f, normalCaroline.z)) - 90f : 0.0f; // Horizontal angle from Caroline's eye to NPC's Eye

        // This will get us the number of angles we need to figure out which anims to be passed into our Tracking system
        yaw = Mathf.Lerp(yaw, tarYaw, eyeHeadSpeed * Time.deltaTime);
        pitch = Mathf.Lerp(pitch, tarPitch, eyeHeadSpeed * Time.deltaTime);

        // The follow bool keeps the NPC from rotating on its own
        npcAnim.SetBool("follow", follow);
        npcAnim.SetFloat("yAngle", yaw);
        npcAnim.SetFloat("xAngle", pitch);
    }
}
