/*
 * Two components that manage a Unity Cloth. Blouse_OnOff turns the Cloth and the BlouseFixer off
 * while the Player animator's base layer is in the Shoot state, and back on otherwise.
 * BlouseFixer, on every enable, holds the cloth stiff and disabled. It re-enables the cloth after
 * waitingFramesON frames and applies the configured damping and world acceleration after
 * waitingFrames frames.
 */
using UnityEngine;

public class Blouse_OnOff : MonoBehaviour
{
    Cloth cloth;
    BlouseFixer bF;
    Animator anim;
    bool currentAttack;
    bool prevAttack;
    bool fix=false;
    // Start is called before the first frame update
    void Start()
    {
        cloth = GetComponent<Cloth>();
        bF = GetComponent<BlouseFixer>();
        // Requires a GameObject named Player with an Animator among its children when Start runs.
        anim = GameObject.Find("Player").GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        currentAttack = anim.GetCurrentAnimatorStateInfo(0).IsName("Shoot");
        cloth.enabled = !(currentAttack);
        
        // Toggling the fixer runs its OnEnable and OnDisable, so every end of a shot restarts the
        // stiff settle-in period.
        bF.enabled = !(currentAttack);
    }
}


public class BlouseFixer : MonoBehaviour
{
    public float desiredDamping = 0.1f;
    public float desiredWA = 0.3f;
    public float waitingFrames = 400;
    //NEW FIX -> To not enable before
    public float waitingFramesON = 2;

    private float frameCounter = 0;
    private bool countFrames = true;


    public Cloth blouse;
    private void Awake()
    {
        // Damping 1 and a world acceleration scale of 0 keep the cloth from swinging with the
        // character's movement.
        blouse.damping = 1;
      countFrames = true;
        blouse.worldAccelerationScale = 0;
        blouse.enabled = false;
    }
    private void OnEnable()
    {
        frameCounter = 0;
        blouse.damping = 1;
        blouse.worldAccelerationScale = 0;
        countFrames = true;
        blouse.enabled = false;
    }
  
    private void Update()
    {
        if (!countFrames)
            return;
                
        // Counts frames rather than time, so the delay depends on frame rate: 400 frames is about
        // 6.7 seconds at 60 fps.
        frameCounter ++;

        if (frameCounter >= waitingFrames)
        {
            countFrames = false;
            blouse.damping = desiredDamping;
            blouse.worldAccelerationScale = desiredWA;
            
        }
        // With the defaults, the cloth is enabled from frame 2 but keeps the stiff values until
        // frame 400.
        if(frameCounter >= waitingFramesON)
        {
            blouse.enabled = true;
        }

        
    }


    private void OnDisable()
    {
        // Resets to the stiff, disabled state, and counting restarts from 0 on the next enable.
        countFrames = false;
        frameCounter = 0;


        blouse.damping = 1;
        blouse.worldAccelerationScale = 0;
        blouse.enabled = false;
    }
}
