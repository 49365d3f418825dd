/*
 * Measures how far the object named Player moves. While toggled on, it records the player's
 * position, waits one second of scaled time and reports the distance scaled by the Blender clip
 * length in frames over 24 fps. It can also force Time.timeScale every frame. It can build a child
 * camera that orbits the player and looks at it. StartStop and CameraStat return text for the
 * current toggle states.
 */
using UnityEngine;

public class LiAtrezziDiAnimazioneDiDan_ : MonoBehaviour
{
    [Header("TIME REMAPPING AND SHIT")]
    [Space(5)]
    [SerializeField] private bool reMapTime;
    [Space(5)]
    [SerializeField] [Range(0.1f, 2f)] private float newTimeScale;

    [Space(5)]
    [Header("BLENDER FILE INFO")]
    [Space(20)]
    [SerializeField] private int blenderAnimationLenghtInFrames = 31;
    /// <summary>
    /// Fixed frame rate used to convert the one-second distance into distance over the clip's
    /// length.
    /// </summary>
    private int blenderFps = 24;

    [Space(20)]
    [SerializeField] [ShowOnly] private string status = "WAITING INPUT";

    [Space(10)]
    [Header("Time counter ")]
    [Space(5)]
    [SerializeField] [ShowOnly] private string currentSecs = "----";

    [Space(10)]
    [Header("Distance / seg")]
    [Space(5)]
    [SerializeField] [ShowOnly] private string lastDistance = "----";
    [Space(5)]
    [SerializeField] [ShowOnly] private string previusDistance = "----";
    [Space(5)]
    [SerializeField] [ShowOnly] private string distanceAverage = "----";

    private bool canEnter = true;
    private bool counting;
    private float aSecond;
    private float speedy;
    private Vector3 posA;
    private Vector3 posB;
    private Transform pTrans;
    private Rigidbody rbPlayer;
    private bool startAtrezzo;

    [Space(20)]
    [Header("CAM STUFF")]
    [Space(5)]
    [SerializeField] [Range(0.2f, 5f)] private float camDIstance = 0.3f;
    [SerializeField] [Range(0.3f, 2f)] private float camHeight = 0.5f;
    [SerializeField] [Range(-1f, 361f)] private float camAngle;
    [SerializeField] [Range(-90f, 90f)] private float camTilt;

    private GameObject theCam;
    private bool hasCamera;

    void Start()
    {
        pTrans = GameObject.Find("Player").transform;
        rbPlayer = pTrans.GetComponent<Rigidbody>();

        if (theCam != null)
        {
            Destroy(theCam);
        }
    }

    public void StartAtrezzo()
    {
        startAtrezzo = !startAtrezzo;
    }

    public string StartStop()
    {
        return startAtrezzo ? "STOP" : "Start";
    }

    void Update()
    {
        speedy = rbPlayer.velocity.magnitude;

        // While the toggle is on, a new measurement begins on the frame after the previous one
        // ends, so readings repeat until StartAtrezzo is called again.
        if (startAtrezzo && canEnter && !counting)
        {
            if (pTrans == null)
            {
                status = "PLAYER FOUNDEDN´T";
            }
            else
            {
                canEnter = false;
            }
        }

        // Reached in the same frame canEnter was cleared above, so counting starts at once:
        // canEnter is restored and posA is captured.
        if (!canEnter)
        {
            canEnter = true;
            counting = true;
            status = "COUNTING";
            posA = pTrans.position;
        }

        if (counting)
        {
            // Time.deltaTime is scaled, so with newTimeScale 0.5 the one-second window lasts two
            // real seconds.
            aSecond += Time.deltaTime;
            currentSecs = aSecond.ToString() + " /1 Segs";

            if (aSecond >= 1f)
            {
                aSecond = 0f;
                canEnter = true;
                counting = false;
                posB = pTrans.position;

                float distance = Vector3.Distance(posA, posB);
                currentSecs = "1/1 Segs";
                status = "WAITING INPUT";
                previusDistance = lastDistance;
                // Example: moving 2 units in the second with 31 frames at 24 fps reports 2 * 31 /
                // 24 ≈ 2.58.
                lastDistance = (distance * blenderAnimationLenghtInFrames / blenderFps).ToString() + " Blender Units";
            }
        }

        // When reMapTime is off, the current scale is reassigned unchanged, so a scale set
        // elsewhere is kept.
        Time.timeScale = reMapTime ? newTimeScale : Time.timeScale;
    }

    void LateUpdate()
    {
        CamFollow();
    }

    public void BuildCamera()
    {
        // Outside play mode it logs an error and changes nothing.
        if (!Application.isPlaying)
        {
            Debug.LogError("NO PO LOCOOO");
            return;
        }

        // Each call toggles the camera: it is destroyed if present, otherwise built.
        if (hasCamera)
        {
            Destroy(theCam);
        }
        else
        {
            // Made a child so CamFollow can place it through localPosition relative to this pivot.
            theCam = new GameObject("cam", typeof(Camera));
            theCam.transform.parent = transform;
        }

        hasCamera = !hasCamera;
    }

    public string CameraStat()
    {
        return hasCamera ? "DESTROY CAMERA " : "BUILDCAMERA";
    }

    private void CamFollow()
    {
        if (!hasCamera)
            return;

        // Wraps the angle at the slider ends: values below 0 become 360 and values above 360
        // become 0.
        camAngle = camAngle < 0f ? 360f : camAngle;
        camAngle = camAngle > 360f ? 0f : camAngle;

        // Places the camera camDIstance along the pivot's forward and camHeight along its up, then
        // aims it at a point camHeight above the player.
        Vector3 forwardOffset = transform.forward.normalized * camDIstance;
        Vector3 upOffset = transform.up.normalized * camHeight;
        theCam.transform.localPosition = forwardOffset + upOffset;

        Vector3 lookDirection = pTrans.position + Vector3.up * camHeight - theCam.transform.position;
        theCam.transform.rotation = Quaternion.LookRotation(lookDirection);
        // Replaces the pitch with camTilt and keeps the yaw and roll from the look rotation.
        theCam.transform.eulerAngles = new Vector3(camTilt, theCam.transform.rotation.eulerAngles.y, theCam.transform.rotation.eulerAngles.z);

        // Turns the pivot to half of camAngle and moves it onto the player, so the child camera
        // orbits the player; a slider value of 360 gives a 180° turn. Because this runs after the
        // camera is aimed, that aim uses the pivot's pose from the previous frame.
        transform.eulerAngles = new Vector3(0f, camAngle / 2f, 0f);
        transform.position = pTrans.position;
    }
}
