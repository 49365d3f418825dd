/*
 * Moves the player character from input actions: ManageInput routes analog and D-pad moves to
 * Movement, which picks a facing, a target speed and an animation mode, then drives the Rigidbody
 * velocity, the animator's Move blend through LeanTween and the controller's noise state. Stairs
 * are tracked through trigger enter and exit plus collision normals, which feed FixedUpdate's
 * gravity direction and the animator's StairsWeight and RotationAngle parameters. Camera-oriented
 * movement eases the camera angle after sudden camera jumps and keeps the heading across scene
 * changes. SetupComponents has to supply the controller, Rigidbody, animator and camera before
 * input or the callbacks that use them arrive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerMovement : MonoBehaviour
{
    /// <summary>
    /// Shared by Update and Movement: a stick direction change of at least this many degrees marks
    /// the stick as released while movement is disabled, and ends camera-change correction while
    /// moving.
    /// </summary>
    [SerializeField]
    private float stickAngleThreshold = 25f;  // Limite de angulo para evitar la correccion

    /// <summary>
    /// Camera yaw change between two Movement calls at or above which correction starts; the camera
    /// jumping from 10 to 120 degrees gives 110 and triggers it.
    /// </summary>
    [SerializeField]
    private float cameraChangeAngleDelta = 90f; // angulo a partir del cual se considera que la camara cambio demasiado

    /// <summary>
    /// Smooth time handed to Mathf.SmoothDamp when easing the camera angle after such a jump.
    /// </summary>
    public float correctionTimeAfterCameraChange = 2; // en segundos
    /// <summary>
    /// LeanTween id of the tween writing the animator's Move parameter, -1 before the first one
    /// starts.
    /// </summary>
    private int scaledValueTweenId = -1;

    // Speed config  (stairs)
    [SerializeField]
    private float m_walkSpeedStairsUp = 1f;

    [SerializeField]
    private float m_runSpeedStairsUp = 2f;
    
    [SerializeField]
    private float m_walkSpeedStairsDown = 1f;

    [SerializeField]
    private float m_runSpeedStairsDown = 2f;

    /// <summary>
    /// Applied through GetCurrentSpeedMultiplier to both the target speed and the normalization
    /// range, so a wounded run of 4 m/s becomes 3.2 m/s yet still maps to the animator's full run
    /// value.
    /// </summary>
    [SerializeField]
    [Tooltip("Mutiplica las velocidades cuando Caroline esta herida")]
    private float m_woundedMultiplier = 0.8f;
    private float m_neutralSpeedMultiplier = 1f;

    /// <summary>
    /// Stick tilt bands for the analog path: above max runs, above min walks, anything up to min
    /// stands still; with the defaults 0.9 runs, 0.5 walks and 0.15 stops.
    /// </summary>
    [SerializeField]
    RangeFloat m_walkInputRange = new RangeFloat(0.2f, 0.7f);

    /// <summary>
    /// Replaced by the contact normal on stairs; FixedUpdate normalizes it, so only its direction
    /// counts.
    /// </summary>
    public Vector3 groundNormal = new Vector3(0, 10, 0);

    /// <summary>
    /// Stairs trigger colliders currently overlapped; a non-empty list means the player is on
    /// stairs.
    /// </summary>
    List<Collider> stairsTriggers = new List<Collider>();

    public float stairsBlendTime = 0.2f;
    private int RotationAngleTweenId = -1;

    /// <summary>
    /// Last active scene name seen by Movement; a mismatch is how Movement notices a scene change.
    /// </summary>
    private string CurrentScene;

    // component cache
    Rigidbody m_rigidbody;
    Transform m_cameraTransform;
    float speed;
    [SerializeField]
    float turnSmoothTime;
    [SerializeField]
    float speedSmoothTime;
    [SerializeField]
    float correctionTurnSpeed;
    Animator m_anim;
    float currentSpeed;
    private bool rotationLocked;
    float turnSmoothVelocity;
    float speedSmoothVelocity;
    float turnAngleSmoothVelocity;

    // Movement General
    public bool MovementEnabled;
    public bool GamePaused;
    public bool receiveAttackInputLocked;
    public bool isInLightZone;

    // Correccion
    float correctionReference;

    /// <summary>
    /// Static, so shared by every instance; set by Update while movement is disabled and consumed
    /// by Movement at the next scene change.
    /// </summary>
    private static bool ReleasedStick;

    /// <summary>
    /// Last input direction accepted outside correction, used to measure how far the stick has
    /// turned since a camera jump.
    /// </summary>
    private Vector2 inputCache;
    private float currentCameraAngle;
    private float oldCameraAngle;

    private bool stopConserving;
    private float scaledValue;
    AnimationMove animationMove;

    [SerializeField]
    private float m_walkSpeed; // m/s

    [SerializeField]
    private float m_runSpeed; // m/s

    /// <summary>
    /// Set and cleared by the run buttons; chooses the run speeds on the D-pad path and makes
    /// IsRunning true.
    /// </summary>
    public bool m_run = false;
    PlayerController m_playerController;

    /// <summary>
    /// While true and movement is enabled, ManageInput runs FastTurn and drops the action it was
    /// given.
    /// </summary>
    public bool FastTurnTrigger = false;
    public float CharacterTimer = 0;
    public float CurrentActionFrame = 0;
    public float initialAngle = 0;
    private float lastSpeed;
    bool m_madeSoundLastFrame;
    int stairsWeightTweenId;
    public float floorAngle;
    /// <summary>
    /// Written by OnCollisionStay on stairs; an absolute value under 90 is treated as facing up the
    /// stairs.
    /// </summary>
    public float rotationAngle;

    private bool isInStairs;

    private Quaternion initialRotation;

    private enum AnimationMove
    {
        WalkBackwards = -1,
        Idle = 0,
        Walk = 1,
        Run = 2,
        FloorForw = 3,
        FloorBack = 4,
        StairsUp = 5,
        StairsDown = 6
    }

    /// <summary>
    /// Cancels the three tweens so their update callbacks stop before the animator and other
    /// references are cleared below.
    /// </summary>
    void OnDestroy()
    {
        if (LeanTween.isTweening(scaledValueTweenId))
        {
            LeanTween.cancel(scaledValueTweenId);
        }

        if (LeanTween.isTweening(stairsWeightTweenId))
        {
            LeanTween.cancel(stairsWeightTweenId);
        }

        if (LeanTween.isTweening(RotationAngleTweenId))
        {
            LeanTween.cancel(RotationAngleTweenId);
        }

        m_playerController = null;
        m_anim = null;
        m_cameraTransform = null;
        m_rigidbody = null;
        CurrentScene = null;
        stairsTriggers?.Clear();
        stairsTriggers = null;
        m_gameObject = null;
    }

    /// <summary>
    /// gameObject cached in Awake and passed to every LeanTween call.
    /// </summary>
    GameObject m_gameObject;

    // Cache the game object in Awake, because acessing gameObject property creates garbage, and in LeanTween, we are using it a lot
    void Awake()
    {
        m_gameObject = gameObject; //It creates a gc
    }




    /// <summary>
    /// Runs every frame whatever the input; stair state is refreshed from the trigger list here as
    /// well as in OnTriggerExit.
    /// </summary>
    void Update()
    {
        CharacterTimer += Time.deltaTime;

        if (!MovementEnabled)
        {
            // While movement is disabled, either this stick state or a large direction change
            // counts as letting go of the stick, so Movement adopts the camera yaw as is at the
            // next scene change.
            if (UserInputManager.lastStickInputNull == 2)
            {
                ReleasedStick = true;
            }

            if (Mathf.Abs(Vector2.Angle(UserInputManager.lastAnalogInput, UserInputManager.currentAnalogInput)) >= stickAngleThreshold)
            {
                ReleasedStick = true;
            }
        }

        if (stairsTriggers.Count > 0)
            isInStairs = true;
        else
            isInStairs = false;
    }

    /// <summary>
    /// Turns the character around over 0.8 seconds, then holds 0.3 seconds before clearing
    /// FastTurnTrigger. Progress advances by Time.deltaTime on each call, so its timing follows how
    /// often ManageInput calls it; at CurrentActionFrame 0.4 the Slerp factor is 0.5, halfway.
    /// </summary>
    private void FastTurn()
    {
        float turnTime = 0.8f;
        float waitTime = 0.3f;


        // The first call records the start rotation that every later step interpolates from.
        if (CurrentActionFrame == 0)
        {
            initialAngle = transform.rotation.eulerAngles.y;
            initialRotation = transform.rotation;
        }


        if (CurrentActionFrame < turnTime)
        {
            Quaternion finalPosition = Quaternion.Euler(0, 181 + initialAngle, 0);
            Quaternion tempRot = Quaternion.Slerp(initialRotation, finalPosition, CurrentActionFrame / turnTime);

            transform.rotation = tempRot;
            CurrentActionFrame = CurrentActionFrame + Time.deltaTime;
        }
        else if (CurrentActionFrame < turnTime + waitTime)
        {
            CurrentActionFrame = CurrentActionFrame + Time.deltaTime;
        }
        else
        {
            CurrentActionFrame = 0;
            FastTurnTrigger = false;
        }


    }
    
    /// <summary>
    /// Direction from me to target in degrees, -180 to 180; from the origin to (0, 1) it is 90, to
    /// (-1, 0) it is 180.
    /// </summary>
    public float getAngle(Vector2 me, Vector2 target)
    {
        return (float)(Math.Atan2(target.y - me.y, target.x - me.x) * (180.0f / Math.PI));
    }

    /// <summary>
    /// Same angle wrapped into 0 to 360; (0, -1) gives -90, which becomes 270.
    /// </summary>
    public float getAngle360(Vector2 me, Vector2 target)
    {
        float angle = (float)(Math.Atan2(target.y - me.y, target.x - me.x) * (180.0f / Math.PI));
        if(angle < 0f)
        {
            angle += 360;
        }
        return angle;
    }

    /// <summary>
    /// Subtracts 360 once for values above 180, so 270 becomes -90 and 190 becomes -170; values at
    /// or below 180 pass through unchanged.
    /// </summary>
    public float convertTo180range(float value)
    {
        if (value > 180f)
        {
            return (value - 360f);
        }
        return value;
    }

    /// <summary>
    /// Picks a facing and a speed from the input, then applies them to the Rigidbody, the animator
    /// and the noise state. Unless layer 0 is in the Idle or Movement state it returns at once, and
    /// the Rigidbody keeps its last velocity.
    /// </summary>
    void Movement(Vector2 input, bool dpad = false)
    {
        if (!m_anim.GetCurrentAnimatorStateInfo(0).IsName("Idle") && !m_anim.GetCurrentAnimatorStateInfo(0).IsName("Movement"))
        {
            return;
        }

        Vector2 inputDir = input;
        oldCameraAngle = currentCameraAngle;
        currentCameraAngle = m_cameraTransform.eulerAngles.y;

        // Degrees the stick direction has turned since the cached input; compared with
        // stickAngleThreshold to decide whether correction goes on.
        float inputAngle = Mathf.Abs(getAngle(Vector2.zero, inputCache) - getAngle(Vector2.zero, inputDir));
        // Raw yaw difference, so crossing 0 inflates it: 350 to 5 gives 345. In that case the
        // correction below maps both angles to -180..180 (-10 and 5), so SmoothDamp covers 15
        // degrees, not 345.
        float cameraDeltaAngle = Mathf.Abs(currentCameraAngle - oldCameraAngle);

        // Set only by a sideways D-pad press, where it makes SetAnimatorParams raise
        // IdleRotationBlend.
        bool isDpadMovementJustForward = false;

        // Si el angulo de la camara es muy brusco perdemos el input del joystick 
        if (cameraDeltaAngle >= cameraChangeAngleDelta)
        {
            // Seguimos corrigiendo
            if (inputAngle >= stickAngleThreshold || inputDir == Vector2.zero)
            {
                // Reached when the stick turned by the threshold or was released during a camera
                // jump: correction ends, the cache takes the new input and the SmoothDamp velocity
                // restarts from zero.
                inputCache = inputDir;
                correctionReference = 0f;
            }
            else if (cameraDeltaAngle > 180f)
            {
                // Esto se usa porque angleDegrees solo devuelve angulos en el rango [0,180] y no es posible corregir con un rango tan pequeño
                currentCameraAngle = Mathf.SmoothDamp(
                    convertTo180range(oldCameraAngle),
                    convertTo180range(currentCameraAngle),
                    ref correctionReference, correctionTimeAfterCameraChange);
            }
            else
            {
                // Evitar que el personaje haga una rotacion super brusca
                currentCameraAngle = Mathf.SmoothDamp(
                    oldCameraAngle, currentCameraAngle,
                    ref correctionReference, correctionTimeAfterCameraChange);
            }
        } else
        {
            // Si no estamos corrigiendo por un cambio de camara, actualizamos la cache de la direccion
            inputCache = inputDir;
        }

        // On a scene change a released stick adopts the new camera yaw, while a held stick gets a
        // camera angle chosen so the held input keeps the current facing: facing 90 with input (0,
        // 1) gives 90 - 0 = 90, and the camera path below then targets 90 again.
        if (CurrentScene != SceneManager.GetActiveScene().name)
        {
            if (ReleasedStick)
            {
                currentCameraAngle = m_cameraTransform.eulerAngles.y;
                ReleasedStick = false;

            }
            else
            {
                // En pos-record esto es un poco mas eficiente que usar Vector3.SignedAngle
                currentCameraAngle = transform.rotation.eulerAngles.y - Mathf.Atan2(inputDir.x, inputDir.y) * Mathf.Rad2Deg;
            }

            CurrentScene = SceneManager.GetActiveScene().name;
        }


        // D-pad steering is relative to the current facing, not the camera: (1, 0) targets 30
        // degrees to the side, (1, 1) targets 20 (25 times 0.8) and (0, 1) targets 0, each eased
        // with a Slerp factor of turnSmoothTime * deltaTime * 50.
        if (dpad)
        {
            inputDir = inputDir.normalized;
            if (inputDir != Vector2.zero)
            {

                float angle = (input.y == 0 ? 30 : 20) * inputDir.x;
                if (Mathf.Abs(inputDir.x) != 1 && input.x != 0)
                {
                    angle = (25 * Math.Sign(inputDir.x)) * 0.8f;

                }

                Quaternion targetRot = Quaternion.Euler(0, angle + transform.rotation.eulerAngles.y, 0);
                Quaternion tempRot = Quaternion.Slerp(transform.rotation, targetRot, turnSmoothTime * Time.deltaTime * 50);
                transform.rotation = tempRot;
            }

            // A sideways D-pad press turns in place: speed 0 and the flag that raises
            // IdleRotationBlend.
            if (input.y == 0) // Derecha o izquierda
            {
                speed = 0;
                animationMove = AnimationMove.Idle;
                isDpadMovementJustForward = true;
            }
            else if (input.y > 0) // Adelante
            {

                // Please if you modify this, do the same on the above section
                if (stairsTriggers.Count > 0) // Si estamos en escaleras
                {
                    // Cambiar la animación a Stairs
                    if (Mathf.Abs(rotationAngle) < 90)
                    {
                        // Subir las escaleras
                        animationMove = AnimationMove.StairsUp;
                        // On the D-pad path the run button alone picks run or walk speed, and the
                        // stairs direction comes from rotationAngle measured in OnCollisionStay.
                        if (m_run)
                            speed = m_runSpeedStairsUp; // Cambia la velocidad máxima
                        else
                            speed = m_walkSpeedStairsUp;
                            
                    }
                    else
                    {
                        // Bajar las escaleras
                        animationMove = AnimationMove.StairsDown;
                        if (m_run)
                            speed = m_runSpeedStairsDown;
                        else
                            speed = m_walkSpeedStairsDown;
                    }
                }

                else
                {
                    // Si no estamos en escaleras
                    animationMove = AnimationMove.FloorForw;
                    if (m_run)
                        speed = m_runSpeed;
                    else
                        speed = m_walkSpeed;
                }

            }
            else // Atrás
            {
                // Ir a velocidad lenta la animación también irá en consecuencia ya que
                // solo existe la animación de ir hacia delante
                // Este movimiento en destruccion no existe
                animationMove = AnimationMove.FloorBack;
                // Half walk speed with a negative sign, so the velocity points behind
                // transform.forward.
                speed = -m_walkSpeed / 2;
            }
        } else //Camera oriented movement
        {
            if (inputDir != Vector2.zero)
            {
                // Target yaw is the stick angle measured clockwise from up plus the camera yaw:
                // camera 90 with input (1, 0) gives 90 + 90 = 180.
                float angleCharacterRotation = Mathf.Atan2(inputDir.x, inputDir.y) * Mathf.Rad2Deg + currentCameraAngle;
                // Only values above 360 are wrapped, so 450 becomes 90; negative angles and
                // exactly 360 go to Quaternion.Euler as they are.
                if (angleCharacterRotation != 0 && angleCharacterRotation / 360 > 1)
                {
                    angleCharacterRotation = angleCharacterRotation % 360;
                }
                Quaternion targetRotation = Quaternion.Euler(0, angleCharacterRotation, 0);
                // Quaternion.Slerp clamps its factor to 1, so a large turnSmoothTime or frame time
                // snaps straight to the target.
                Quaternion tempRot = Quaternion.Slerp(transform.rotation, targetRotation, turnSmoothTime * Time.deltaTime * 30);
                transform.rotation = tempRot;
            }
            float inputLength = inputDir.magnitude;
            
            // Here we have the condition that caroline should be able to go back if necessary

            // As Caroline doesnt have a back speed, we change it to maintain the watchfulness mechanic
            if (stairsTriggers.Count > 0) // Si estamos en escaleras
            {
                // Cambiar la animación a Stairs
                if (Mathf.Abs(rotationAngle) < 90)
                {
                    // Subir las escaleras
                    animationMove = AnimationMove.StairsUp;
                    // Analog path: tilt above max runs, above min walks, otherwise stops, on
                    // stairs and floor alike.
                    if (inputLength > m_walkInputRange.max)
                        speed = m_runSpeedStairsUp; // Cambia la velocidad máxima
                    else if (inputLength > m_walkInputRange.min)
                        speed = m_walkSpeedStairsUp;
                    else
                        speed = 0;
                } else
                {
                    // The speed taken here is the down speed, while NormalizeCurrentSpeed scales
                    // StairsUp against the up run speed.
                    animationMove = AnimationMove.StairsUp; // This is meant not to be StairsDown
                    if (inputLength > m_walkInputRange.max)
                        speed = m_runSpeedStairsDown;
                    else if (inputLength > m_walkInputRange.min)
                        speed = m_walkSpeedStairsDown;
                    else
                        speed = 0;
                }
            }
            else
            {
                animationMove = AnimationMove.FloorForw;
                // If les igual to the max, run, if its superior to the min and equal to max make it walk, if it is less than the min take as is designed to dont move the character
                if (inputLength > m_walkInputRange.max)
                {
                    speed = m_runSpeed;
                }
                else if (inputLength > m_walkInputRange.min)
                {
                    speed = m_walkSpeed;
                }
                else
                {   
                    speed = 0;
                }
            }
            
        }

        // Walking at 2 m/s while wounded with a 0.8 multiplier gives 1.6 m/s.
        float targetSpeed = speed *  GetCurrentSpeedMultiplier();
        SetRigidbodySpeed(targetSpeed);
        SetAnimatorParams(isDpadMovementJustForward);

        bool isPlayerRunning = IsRunning(targetSpeed);

        // See SetIsMakingSound for when the controller is actually told.
        SetIsMakingSound(isPlayerRunning);
    }

    /// <summary>
    /// Eases currentSpeed toward the target (smooth time scaled by deltaTime * 30) and applies it
    /// along transform.forward, keeping the vertical velocity so gravity still acts. Below 0.1 m/s
    /// overall the whole velocity, vertical part included, is zeroed.
    /// </summary>
    public void SetRigidbodySpeed(float targetSpeed)
    {
        currentSpeed = Mathf.SmoothDamp(currentSpeed, targetSpeed, ref speedSmoothVelocity, speedSmoothTime * Time.deltaTime * 30f);
        Vector3 normal = transform.forward * currentSpeed;
        m_rigidbody.velocity = new Vector3(normal.x, m_rigidbody.velocity.y, normal.z);

        // Avoid the character being dragged
        if (m_rigidbody.velocity.sqrMagnitude < 0.01)
        {
            m_rigidbody.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// Same as SetRigidbodySpeed without easing; currentSpeed is updated too, so later easing
    /// starts from this value.
    /// </summary>
    public void SetSpeedDirectly(float targetSpeed)
    {
        currentSpeed = targetSpeed;
        Vector3 normal = transform.forward * currentSpeed;
        m_rigidbody.velocity = new Vector3(normal.x, m_rigidbody.velocity.y, normal.z);

        // Avoid the character being dragged
        if (m_rigidbody.velocity.sqrMagnitude < 0.01)
        {
            m_rigidbody.velocity = Vector3.zero;
        }
    }

    /// <summary>
    /// IdleRotationBlend moves 0.1 per call within 0 to 1, so ten sideways D-pad calls reach 1 and
    /// ten other calls bring it back to 0.
    /// </summary>
    private void SetAnimatorParams(bool turn)
    {
        if(turn)
        {
            m_anim.SetFloat("IdleRotationBlend", Mathf.Min(Mathf.Max(m_anim.GetFloat("IdleRotationBlend") + 0.1f, 0), 1));
        } else
        {
            m_anim.SetFloat("IdleRotationBlend", Mathf.Min(Mathf.Max(m_anim.GetFloat("IdleRotationBlend") - 0.1f, 0), 1));
        }

        scaledValue = NormalizeCurrentSpeed();

        // Move is tweened over 0.1 seconds from its current animator value; cancelling the
        // previous tween first keeps two tweens from writing Move at once.
        if (LeanTween.isTweening(scaledValueTweenId))
        {
            LeanTween.cancel(scaledValueTweenId);
        }
        scaledValueTweenId = LeanTween.value(m_gameObject, m_anim.GetFloat("Move"), scaledValue, 0.1f)
            .setOnUpdate(SetMove).id;
    }

    private void SetMove(float value)
    {
        m_anim.SetFloat("Move", value);
    }

    /// <summary>
    /// Maps currentSpeed onto the animator's Move scale: 0 to 2 for the forward modes, where 2 is
    /// the multiplied run speed, and 0 to -1 for backwards. With run 4 and walk 2 m/s, walking at 2
    /// gives 1. WalkBackwards, Idle, Walk and Run give 0; the result is also stored in scaledValue.
    /// </summary>
    private float NormalizeCurrentSpeed()
    {
        float speedMult = GetCurrentSpeedMultiplier();

        switch (animationMove)
        {
            case AnimationMove.FloorBack:
                scaledValue = MapValue(0, -m_walkSpeed / 2 * speedMult, 0, -1, currentSpeed);
                break;

            case AnimationMove.FloorForw:
                scaledValue = MapValue(0, m_runSpeed * speedMult, 0, 2, currentSpeed);
                break;

            case AnimationMove.StairsUp:
                scaledValue = MapValue(0, m_runSpeedStairsUp * speedMult, 0, 2, currentSpeed);
                break;

            case AnimationMove.StairsDown:
                scaledValue = MapValue(0, m_runSpeedStairsDown * speedMult, 0, 2, currentSpeed);
                break;

            default:
                scaledValue = 0;
                break;
        }
       
        return scaledValue;
    }

    /// <summary>
    /// Linear remap of a from a0..a1 onto b0..b1 without clamping, so values past a1 go past b1;
    /// equal a0 and a1 divide by zero, giving an infinite or NaN float.
    /// </summary>
    public float MapValue(float a0, float a1, float b0, float b1, float a)
    {
        return b0 + (b1 - b0) * ((a - a0) / (a1 - a0));
    }

    /// <summary>
    /// True when the run button is held or the speed equals one of the configured run speeds
    /// exactly.
    /// </summary>
    public bool IsRunning(float targetSpeed)
    {
        if (m_run || targetSpeed == m_runSpeed || targetSpeed == m_runSpeedStairsUp || targetSpeed == m_runSpeedStairsDown)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The controller hears true on every running call but false only on the first call after
    /// running stops, tracked through m_madeSoundLastFrame.
    /// </summary>
    void SetIsMakingSound(bool isRunning)
    {
        bool currentMakingSound = isRunning;

        // Si antes no hacía ruido y ahora si, cuenta 1 escucha :D
        if (currentMakingSound)
        {
            m_playerController.SetMakingSound(currentMakingSound);
        }

        // Si es movimiento no emite ruido
        if (!currentMakingSound && m_madeSoundLastFrame)
        {
            m_playerController.SetMakingSound(currentMakingSound);
        }

        m_madeSoundLastFrame = currentMakingSound;
    }

    /// <summary>
    /// Constraints become rotation-only whatever enable is, which lifts any position freeze;
    /// DisableMovement relies on this order by adding the position freeze after calling it.
    /// </summary>
    public void EnableMovement(bool enable = true)
    {
        MovementEnabled = enable;
        m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
    }

    public void SetPlayerPosition(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;
    }

    public void SetupComponents(PlayerController playerController, Rigidbody rb, Animator anim, Transform cameraTransform)
    {
        m_playerController = playerController;
        m_rigidbody = rb;
        m_anim = anim;
        m_cameraTransform = cameraTransform;
    }

    /// <summary>
    /// Enables the component and seeds the camera angle when a camera is set; without one it
    /// returns right after enabling.
    /// </summary>
    public void StartBehaviour()
    {
        enabled = true;
        if (m_cameraTransform == null)
        {
            return;
        }
        oldCameraAngle = m_cameraTransform.eulerAngles.y;
    }

    /// <summary>
    /// lastSpeed keeps the speed at the moment movement stops.
    /// </summary>
    public void DisableMovement()
    {
        EnableMovement(false);
        lastSpeed = currentSpeed;
        m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
    }

    // Enable or Disables the player
    // If true the player will be paused, otherwise is unpaused
    public void PausePlayer(bool enable = true)
    {
        GamePaused = enable;

        // Lets pausing work before SetupComponents has supplied the Rigidbody.
        if (m_rigidbody == null)
        {
            m_rigidbody = GetComponent<Rigidbody>();
        }

        if (enable)
        {
            m_rigidbody.constraints =
                RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePosition;
            m_rigidbody.isKinematic = true;
            DisableMovement();
        }
        else
        {
            m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation;

            m_rigidbody.isKinematic = false;
            EnableMovement();
            receiveAttackInputLocked = true;
            // Attack input stays locked for 0.3 seconds after unpausing; Invoke finds the method
            // by this name string, so renaming UnlockReceiveAttackInput breaks the unlock.
            Invoke("UnlockReceiveAttackInput", 0.3f);
        }

    }

    private void UnlockReceiveAttackInput()
    {
        receiveAttackInputLocked = false;
    }

    /// <summary>
    /// A zero input marks the active scene as seen, so the scene-change branch in Movement fires
    /// only when input was held through the change.
    /// </summary>
    public void ResetCurrentScene(Vector2 inputDir)
    {
        if(inputDir == Vector2.zero)
        {
            CurrentScene = SceneManager.GetActiveScene().name;
        }
    }

    /// <summary>
    /// Move actions must carry a Vector2 payload, since it is unboxed with a cast. A zero analog
    /// input still reaches Movement so speed eases down, while a zero D-pad input is dropped;
    /// StartRunButton also resets CurrentActionFrame.
    /// </summary>
    public void ManageInput(UserInputManager.UserAction action, object payload)
    {
        // Evita un "rebote" en la rotacion del personaje, este feedback es muy positivo para la experiencia de juego
        if(FastTurnTrigger && MovementEnabled) { FastTurn(); return; }

        if (action == UserInputManager.UserAction.LeftAxisMove)
        {
            Vector2 value = (Vector2)payload;
            ResetCurrentScene(value);

            if (MovementEnabled && !GamePaused)
            {
                Movement(value);
            }
        }
        
        
        if(action == UserInputManager.UserAction.DPADMove)
        {
            Vector2 value = (Vector2)payload;
            ResetCurrentScene(value);

            if (MovementEnabled && !GamePaused && value.sqrMagnitude > 0f)
            {
                Movement(value, true);
            }
        }

        // Run
        if (action == UserInputManager.UserAction.StartRunButton)
        {
            m_run = true;
        }
        if(action == UserInputManager.UserAction.StopRunButton)
        {
            m_run = false;
        }

        if(action == UserInputManager.UserAction.FastTurn)
        {
            FastTurnTrigger = true;
            // Restarting from 0 makes FastTurn record a fresh start rotation.
            CurrentActionFrame = 0;
        }
        else if(action == UserInputManager.UserAction.StartRunButton)
        {
            CurrentActionFrame = 0;
        }
    }

    /// <summary>
    /// Only a collider with both the Stairs tag and the Stairs layer counts. StairsWeight is
    /// tweened toward 1 over stairsBlendTime, the trigger is listed once, and any RotationAngle
    /// tween stops until OnCollisionStay starts a new one.
    /// </summary>
    private void OnTriggerEnter(Collider collider)
    {

        if(collider.tag == "Stairs" && collider.gameObject.layer == LayerMask.NameToLayer("Stairs"))
        {
            if (LeanTween.isTweening(stairsWeightTweenId))
            {
                LeanTween.cancel(stairsWeightTweenId);
            }

            stairsWeightTweenId = LeanTween.value(m_gameObject, m_anim.GetFloat("StairsWeight"), 1, stairsBlendTime)
                .setOnUpdate(SetStairsWeight).id;

            if (!stairsTriggers.Contains(collider))
                stairsTriggers.Add(collider);

            if (LeanTween.isTweening(RotationAngleTweenId))
            {
                LeanTween.cancel(RotationAngleTweenId);
            }

        }
    }


    private void OnCollisionStay(Collision collision)
    {

        // Only the first contact is used.
        Vector3 normal = collision.contacts[0].normal;

        // Its magnitude is the slope of the contact surface in degrees; the check below keeps
        // slopes between 5 and 45 degrees on the floor layer, and only while on stairs.
        float angle = Vector3.SignedAngle(normal, Vector3.up, Vector3.up);

        bool groundHit = collision.collider.gameObject.layer == LayerMask.NameToLayer("floor");
        if (isInStairs && Mathf.Abs(angle) < 45 && Mathf.Abs(angle) > 5 && groundHit)
        {

            Debug.DrawLine(transform.position, transform.position + normal * 20, Color.blue);

            // Worked on a 30-degree slope: facing straight up, the normal-to-forward angle is 120,
            // and either sign branch ends at magnitude 0 (-3 * (120 - 30) + 270); facing straight
            // down it is 60 and ends at magnitude 180. Small values therefore mean uphill,
            // matching the < 90 test in Movement.
            float rotAngle = Vector3.SignedAngle(normal, transform.forward, Vector3.up);

            if (rotAngle > 0)
            {
                rotAngle -= angle;
                rotAngle = -3f * rotAngle + 270;
            }

            if (rotAngle < 0)
            {
                rotAngle += angle;
                rotAngle = -(3f * rotAngle + 270);
            }

            rotationAngle = rotAngle;
            floorAngle = angle;
            groundNormal = normal;

            // 0 gives -1, 80 gives 0, 160 gives 1, and 180 goes past it to 1.25 since MapValue
            // does not clamp.
            float newRotationAngle = MapValue(0,160,-1,1, Mathf.Abs(rotationAngle));

            if (LeanTween.isTweening(RotationAngleTweenId))
            {
                LeanTween.cancel(RotationAngleTweenId);
            }

            RotationAngleTweenId = LeanTween.value(m_gameObject, m_anim.GetFloat("RotationAngle"), newRotationAngle, 0.1f)
                .setOnUpdate(SetRotationAngle).id;
        }
    }

    private void SetRotationAngle(float value)
    {
        m_anim.SetFloat("RotationAngle", value);
    }

    /// <summary>
    /// Exit needs only the tag and list membership. When the last stairs trigger leaves, stair
    /// state is cleared at once rather than at the next Update, StairsWeight eases to 0 over
    /// stairsBlendTime and RotationAngle to 0 over 0.5 seconds.
    /// </summary>
    private void OnTriggerExit(Collider collider)
    {

        if (collider.tag == "Stairs" && stairsTriggers.Contains(collider))
        {
            stairsTriggers.Remove(collider);
            if (stairsTriggers.Count <= 0)
            {
                isInStairs = false;
                floorAngle = 0f;

                if (LeanTween.isTweening(stairsWeightTweenId))
                {
                    LeanTween.cancel(stairsWeightTweenId);
                }

                stairsWeightTweenId = LeanTween.value(m_gameObject, m_anim.GetFloat("StairsWeight"), 0, stairsBlendTime)
                    .setOnUpdate(SetStairsWeight).id;

                if (LeanTween.isTweening(RotationAngleTweenId))
                {
                    LeanTween.cancel(RotationAngleTweenId);
                }

                RotationAngleTweenId = LeanTween.value(m_gameObject, m_anim.GetFloat("RotationAngle"), 0, 0.5f)
                    .setOnUpdate(SetRotationAngle).id;
            }
        }
    }

    private void SetStairsWeight(float value)
    {
        m_anim.SetFloat("StairsWeight", value);
    }

    // Devuelve la velocidad multiplicada por Caroline tiene en ese instante
    private float GetCurrentSpeedMultiplier()
    {
        // Uses m_playerController without a check, so SetupComponents must have run before any
        // movement.
        if (m_playerController.IsWounded())
        {
            return m_woundedMultiplier;
        }
        else
        {
            return m_neutralSpeedMultiplier;
        }
    }

    /// <summary>
    /// Gravity is applied here as a force of mass times g, i.e. an acceleration of g; on stairs it
    /// pushes along the negative ground normal, into the slope, instead of straight down.
    /// </summary>
    private void FixedUpdate()
    {
        if (m_rigidbody == null)
            return;

        if (isInStairs)
        {
            m_rigidbody.AddForce(-groundNormal.normalized * Physics.gravity.magnitude * m_rigidbody.mass);
        }
        else
            m_rigidbody.AddForce(Physics.gravity * m_rigidbody.mass);
    }

    /// <summary>
    /// Enabling and disabling both drop speed to zero, so the component resumes from rest.
    /// </summary>
    private void OnEnable()
    {
        ResetSpeed();
    }

    private void OnDisable()
    {
        ResetSpeed();
    }

    /// <summary>
    /// Cancels the Move tween before zeroing so it cannot overwrite the 0 afterwards; m_anim can
    /// still be null if this runs before SetupComponents.
    /// </summary>
    private void ResetSpeed()
    {
        lastSpeed = 0;
        if (LeanTween.isTweening(scaledValueTweenId))
        {
            LeanTween.cancel(scaledValueTweenId);
        }
        currentSpeed = 0;
        if (m_anim != null)
            m_anim.SetFloat("Move", 0);
    }
}
