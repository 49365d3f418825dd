/*
 * Moves the player with a rigidbody from stick or D-pad input and picks speeds and animator values
 * for floor and stairs. ManageInput receives each input, and movement runs only while enabled, not
 * paused, and in the Idle or Movement animator state. Stick input turns toward a camera-relative
 * direction and picks stop, walk or run by stick magnitude; D-pad input turns relative to the
 * current facing and moves forward or back. Collision callbacks track touched stair colliders and
 * a rotation angle that choose stair speeds and drive the RotationAngle float. A static
 * ReleasedStick flag, set while movement is disabled, decides how the camera angle is rebased
 * after the active scene changes.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using Rewired;

public class PlayerMovement_old : MonoBehaviour {
  /// <summary>
  /// Last scene name seen; a mismatch in Movement rebases currentCameraAngle, and ResetCurrentScene
  /// refreshes it whenever the stick is at rest.
  /// </summary>
  private string CurrentScene;
  private Rigidbody m_rigidbody = null;
  Transform m_cameraTransform = null;

  float speed = 0;
  [SerializeField] float turnSmoothTime;
  [SerializeField] float speedSmoothTime;
  [SerializeField] float correctionTurnSpeed;
  Animator m_anim = null;

  /// <summary>
  /// Previous input direction, used to measure how far the stick swung since the last call.
  /// </summary>
  Vector2 inputCache = Vector2.zero;
  float oldCameraAngle = 0f;
  float currentCameraAngle = 0f;

  [SerializeField] float stickAngleThreshold = 25;
  [SerializeField] float cameraChangeAngleDelta = 90;

  float currentSpeed = 0f;
  private bool inputChanged = false;

  private bool rotationLocked = false;

  float turnSmoothVelocity = 0.0f;
  /// <summary>
  /// SmoothDamp state for currentSpeed; it must persist between frames.
  /// </summary>
  float speedSmoothVelocity = 0.0f;
  float turnAngleSmoothVelocity = 0.0f;

  public bool MovementEnabled = false;
  public bool GamePaused = false;

  [SerializeField] private float m_walkSpeedStairsUp = 1; // subir escaleras caminando.
  [SerializeField] private float m_runSpeedStairsUp = 2; // subir escaleras corriendo.

  [SerializeField] private float m_walkSpeedStairsDown = 1; // bajar escaleras caminando.
  [SerializeField] private float m_runSpeedStairsDown = 2; // bajar escaleras corriendo.
  [Tooltip("Mutiplica las velocidades cuando Caroline esta herida")]
  [SerializeField] private float m_woundedMultiplier = .8f;
  private float m_neutralSpeedMultiplier = 1f;
  /// <summary>
  /// Stick magnitude up to 0.2 stops, above 0.2 up to 0.7 walks, and above 0.7 runs.
  /// </summary>
  [SerializeField] private RangeFloat m_walkInputRange = new RangeFloat(.2f, .7f);

  public bool receiveAttackInputLocked = false;
  public bool isInLightZone = false;

  /// <summary>
  /// Only FloorBack, FloorForw, StairsUp and StairsDown have cases in NormalizeCurrentSpeed; Idle
  /// keeps the previous Move value.
  /// </summary>
  private enum AnimationMove {
    WalkBackwards = -1,
    Idle,
    Walk,
    Run,
    FloorForw,
    FloorBack,
    StairsUp,
    StairsDown
  }
  AnimationMove animationMove;

  [SerializeField] private float m_walkSpeed = 0; // Guarda la velocidad de caminar de caroline (Asignar en el inspector)
  [SerializeField] private float m_runSpeed = 0; // Guarda la velocidad de correr de caroline (Asignar en el inspector)
  public bool m_run = false;
  PlayerController m_playerController = null;
  /// <summary>
  /// FastTurnFrames and CurrentActionFrame are compared against summed Time.deltaTime, so they
  /// count seconds.
  /// </summary>
  public bool FastTurnTrigger = false;
  public float CharacterTimer = 0;
  public float FastTurnFrames = 3;
  public float CurrentActionFrame = 0;
  public float initialAngle = 0;


  private float lastSpeed = 0f;

  /// <summary>
  /// With FastTurnFrames at 3: the first call records the yaw, calls until the counter reaches 2
  /// slerp 5% toward that yaw plus 181, calls up to 3 do nothing, and the next resets. The counter
  /// advances only when ManageInput calls this.
  /// </summary>
  private void FastTurn() {
    if (CurrentActionFrame == 0) {
      initialAngle = transform.rotation.eulerAngles.y;
      CurrentActionFrame += Time.deltaTime;
    } else if (CurrentActionFrame < FastTurnFrames - 1) {
      Quaternion targetRotation = Quaternion.Euler(0, 181 + initialAngle, 0);
      Quaternion smoothRotation = Quaternion.Slerp(transform.rotation, targetRotation, 0.05f);
      transform.rotation = smoothRotation;
      CurrentActionFrame += Time.deltaTime;
    } else if (CurrentActionFrame <= FastTurnFrames) {
      CurrentActionFrame += Time.deltaTime; 
    } else {
      CurrentActionFrame = 0;
      FastTurnTrigger = false;
    }
  }

  /// <summary>
  /// While movement is disabled, ReleasedStick is raised when lastStickInputNull equals 2 or the
  /// stick swings by at least stickAngleThreshold degrees.
  /// </summary>
  private void Update() {
    CharacterTimer += Time.deltaTime;
    if (!MovementEnabled) {
      if (UserInputManager.lastStickInputNull == 2)
        ReleasedStick = true;
      if (Mathf.Abs(Vector2.Angle(UserInputManager.lastAnalogInput, UserInputManager.currentAnalogInput)) >= stickAngleThreshold)
        ReleasedStick = true;
    }
  }

  /// <summary>
  /// Static, so it is shared by every instance; Movement consumes it on the first call after a
  /// scene change.
  /// </summary>
  private static bool ReleasedStick = false;

  /// <summary>
  /// Lets SetIsMakingSound report the frame on which running stops.
  /// </summary>
  private bool m_madeSoundLastFrame = false;

  void Movement(Vector2 input, bool dpad = false) {
    // Outside the Idle and Movement states the input is ignored, including rotation.
    if (!m_anim.GetCurrentAnimatorStateInfo(0).IsName("Idle"))
      if (!m_anim.GetCurrentAnimatorStateInfo(0).IsName("Movement"))
          return;

    Vector2 inputDirection = input;
    // Vector2.Angle returns 0 when either vector is zero. A swing from (0, 1) to (1, 0) measures
    // 90 degrees.
    float angle = Mathf.Abs(Vector2.Angle(inputCache, inputDirection));
    bool turn = false;
    oldCameraAngle = currentCameraAngle;
    currentCameraAngle = m_cameraTransform.eulerAngles.y;

    inputCache = inputDirection;
    // The camera yaw is re-read only on a swing of at least the threshold or a release; otherwise
    // the old yaw is kept so moving the camera does not bend a held direction.
    if (angle >= stickAngleThreshold || inputDirection == Vector2.zero)
      inputChanged = true;
    else {
      inputChanged = false;
      currentCameraAngle = oldCameraAngle;
    }

    // After a scene change, a released stick takes the new camera yaw. Otherwise the angle is
    // solved so the held input keeps the current facing: facing 90 with the stick up gives 90 − 0
    // = 90.
    if (CurrentScene != UnityEngine.SceneManagement.SceneManager.GetActiveScene().name) {
      if (ReleasedStick) {
        currentCameraAngle = m_cameraTransform.eulerAngles.y;
        ReleasedStick = false;
      } else {
        float newAngle = transform.rotation.eulerAngles.y - (Mathf.Atan2(inputDirection.x, inputDirection.y) * Mathf.Rad2Deg);
        currentCameraAngle = newAngle;
      }

      CurrentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }

    // D-pad turning matches the attack behaviour: ±30 degrees for sideways, ±20 for diagonals,
    // relative to the current yaw.
    if (dpad) {
      inputDirection = inputDirection.normalized;
      if (inputDirection != Vector2.zero) {
        float direction = (input.y == 0 ? 30 : 20) * inputDirection.x;
        if (Mathf.Abs(inputDirection.x) != 1 && input.x != 0)
          direction = 25 * Math.Sign(inputDirection.x) * .8f;
        Quaternion targetRotation = Quaternion.Euler(0, direction + transform.rotation.eulerAngles.y, 0);
        Quaternion smoothRotation = Quaternion.Slerp(transform.rotation, targetRotation, turnSmoothTime * Time.deltaTime * 50);
        transform.rotation = smoothRotation;
      }

      // With no forward or back press the body stops and turns in place, and turn = true raises
      // IdleRotationBlend.
      if (input.y == 0) {
        speed = 0f;
        animationMove = AnimationMove.Idle;

        turn = true;
      } else if (input.y > 0) {
        // rotationAngle below 90 in magnitude counts as climbing and anything else as descending.
        if (stairsColliders.Count > 0) {
          if (Mathf.Abs(rotationAngle) < 90) {
            animationMove = AnimationMove.StairsUp;
            if (m_run)
              speed = m_runSpeedStairsUp;
            else
              speed = m_walkSpeedStairsUp;
          } else {
            animationMove = AnimationMove.StairsDown;
            if (m_run)
              speed = m_runSpeedStairsDown;
            else
              speed = m_walkSpeedStairsDown;
          }
        } else {
          animationMove = AnimationMove.FloorForw;
          if (m_run)
            speed = m_runSpeed;
          else
            speed = m_walkSpeed;
        }
      } else {
        animationMove = AnimationMove.FloorBack;
        // Backward motion is half the walk speed and ignores the run button.
        speed = -m_walkSpeed / 2f;
      }
    } else {
      if (inputDirection != Vector2.zero) {
        float direction = Mathf.Atan2(inputDirection.x, inputDirection.y) * Mathf.Rad2Deg + (currentCameraAngle);
        if (direction != 0 && direction / 360 > 1)
          direction = (direction %= 360);
        Quaternion targetRotation = Quaternion.Euler(0, direction, 0);
        Quaternion smoothRotation = Quaternion.Slerp(transform.rotation, targetRotation, turnSmoothTime * Time.deltaTime * 30);

        transform.rotation = smoothRotation;
      }
      // A magnitude of 0.5 walks, 0.9 runs and 0.1 stops.
      float inputValue = inputDirection.magnitude; // De 0 - 1

      // The stick path picks speed from magnitude only; m_run matters here only through IsRunning.
      if (stairsColliders.Count > 0) {
        if (Mathf.Abs(rotationAngle) < 90) {
          animationMove = AnimationMove.StairsUp;
          if (inputValue > m_walkInputRange.max)
            speed = m_runSpeedStairsUp;
          else if (inputValue > m_walkInputRange.min)
            speed = m_walkSpeedStairsUp;
          else
            speed = 0;
        } else {
          animationMove = AnimationMove.StairsDown;
          if (inputValue > m_walkInputRange.max)
            speed = m_runSpeedStairsDown;
          else if (inputValue > m_walkInputRange.min)
            speed = m_walkSpeedStairsDown;
          else
            speed = 0;
        }
      } else {
        animationMove = AnimationMove.FloorForw;
        if (inputValue > m_walkInputRange.max)
          speed = m_runSpeed;
        else if (inputValue > m_walkInputRange.min)
          speed = m_walkSpeed;
        else
          speed = 0;
      }
    }

    // While wounded this is 0.8, so a run speed of 4 becomes 3.2.
    float currentEmotionalMod = GetCurrentSpeedMultiplier();

    float targetSpeed = speed * currentEmotionalMod;
    SetRigidbodySpeed(targetSpeed);
    SetAnimatorParams(turn);
    SetIsMakingSound(IsRunning(targetSpeed));
  }

  /// <summary>
  /// Eases toward the target speed along the current facing and keeps the vertical velocity so
  /// gravity still applies.
  /// </summary>
  void SetRigidbodySpeed(float targetSpeed) {
    currentSpeed = Mathf.SmoothDamp(currentSpeed, targetSpeed, ref speedSmoothVelocity, speedSmoothTime * Time.deltaTime * 30);

    Vector3 velocity = transform.forward * currentSpeed;
    m_rigidbody.velocity = new Vector3(velocity.x, m_rigidbody.velocity.y, velocity.z);

    // Below 0.1 units per second the whole velocity is zeroed, vertical part included.
    if (m_rigidbody.velocity.sqrMagnitude < 0.01) {
      m_rigidbody.velocity = Vector3.zero;
    }
  }

  /// <summary>
  /// Only the D-pad stop case passes turn = true; every other call lowers IdleRotationBlend by 0.1.
  /// </summary>
  void SetAnimatorParams(bool turn) {
    if (turn)
      m_anim.SetFloat("IdleRotationBlend", Mathf.Min(Mathf.Max(m_anim.GetFloat("IdleRotationBlend") + 0.1f, 0f), 1f));
    else
      m_anim.SetFloat("IdleRotationBlend", Mathf.Min(Mathf.Max(m_anim.GetFloat("IdleRotationBlend") - 0.1f, 0f), 1f));

    scaledValue = NormalizeCurrentSpeed();
    m_anim.SetFloat("Move", scaledValue);
  }

  float scaledValue = 0;
  /// <summary>
  /// Maps currentSpeed linearly so run speed gives 2 forward and half walk speed gives −1 backward;
  /// with run 4 and no multiplier, a speed of 2 gives Move 1.
  /// </summary>
  private float NormalizeCurrentSpeed() {
    float currentMod = GetCurrentSpeedMultiplier();
    switch (animationMove) {
      case AnimationMove.FloorBack:
        scaledValue = MapValue(0f, (-m_walkSpeed / 2f * currentMod), 0f, -1f, (currentSpeed));
        break;
      case AnimationMove.FloorForw:
        scaledValue = MapValue(0f, (m_runSpeed * currentMod), 0f, 2f, (currentSpeed));
        break;
      case AnimationMove.StairsUp:
        scaledValue = MapValue(0f, (m_runSpeedStairsUp * currentMod), 0f, 2f, (currentSpeed));
        break;
      case AnimationMove.StairsDown:
        scaledValue = MapValue(0f, (m_runSpeedStairsDown * currentMod), 0f, 2f, (currentSpeed));
        break;
    }
    return scaledValue;
  }
  /// <summary>
  /// Linear remap of a from a0..a1 to b0..b1, e.g. MapValue(0, 160, −1, 1, 80) = 0. Values outside
  /// the input range extrapolate.
  /// </summary>
  public float MapValue(float a0, float a1, float b0, float b1, float a) {
    return b0 + (b1 - b0) * ((a - a0) / (a1 - a0));
  }

  /// <summary>
  /// True while the run button is held, or when targetSpeed exactly equals one of the three
  /// unscaled run speeds.
  /// </summary>
  public bool IsRunning(float targetSpeed) {
    if (m_run || targetSpeed == m_runSpeed || targetSpeed == m_runSpeedStairsUp || targetSpeed == m_runSpeedStairsDown)
      return true;
    return false;
  }

  /// <summary>
  /// Reports true on every running frame and false only on the first frame after running stops;
  /// otherwise no call is made.
  /// </summary>
  private void SetIsMakingSound(bool isRunning) {
    bool m_madeSoundThisFrame = isRunning;
    if (m_madeSoundThisFrame)
      m_playerController.SetMakingSound(m_madeSoundThisFrame);
    if (!m_madeSoundThisFrame && m_madeSoundLastFrame)
      m_playerController.SetMakingSound(m_madeSoundThisFrame);
    m_madeSoundLastFrame = m_madeSoundThisFrame;
  }

  /// <summary>
  /// Sets only FreezeRotation whatever enable is; DisableMovement then overwrites the constraints.
  /// </summary>
  public void EnableMovement(bool enable = true) {
    MovementEnabled = enable;
    m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
  }

  public void SetPlayerPosition(Vector3 position, Quaternion rotation) {
    transform.position = position;
    transform.rotation = rotation;
  }

  public void SetupComponents(PlayerController playerController, Rigidbody rb, Animator anim, Transform cameraTransform) {
    this.m_playerController = playerController;
    this.m_rigidbody = rb;
    this.m_anim = anim;
    this.m_cameraTransform = cameraTransform;
  }

  int SmoothRotationAngleTween;
  public void StartBehaviour() {
    this.enabled = true;
    oldCameraAngle = m_cameraTransform.eulerAngles.y;
  }
  /// <summary>
  /// Keeps the last speed and freezes every position axis and rotation.
  /// </summary>
  public void DisableMovement() {
    EnableMovement(false);
    lastSpeed = currentSpeed;
    m_rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
  }

  /// <summary>
  /// Unpausing blocks attack input for 0.3 seconds. Invoke looks the method up by name, so renaming
  /// UnlockReceiveAttackInput breaks it.
  /// </summary>
  public void PausePlayer(bool enable = true) {
    GamePaused = enable;
    if (enable) {
      m_rigidbody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotation | RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionZ;
      DisableMovement();
    } else {
      m_rigidbody.constraints = RigidbodyConstraints.FreezeRotation;
      EnableMovement();
      receiveAttackInputLocked = true;
      Invoke("UnlockReceiveAttackInput", .3f);
    }
  }

  private void UnlockReceiveAttackInput() {
    receiveAttackInputLocked = false;
  }

  /// <summary>
  /// A zero input marks the current scene as seen, so releasing the stick cancels the pending
  /// camera rebase in Movement.
  /// </summary>
  public void ResetCurrentScene(Vector2 inputDir) {
    if (inputDir == Vector2.zero) {
      CurrentScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
    }
  }

  /// <summary>
  /// ResetCurrentScene runs before Movement so a released stick is handled first. D-pad movement
  /// also needs a non-zero press.
  /// </summary>
  public void ManageInput(UserInputManager.UserAction action, System.Object payload) {
    if (action == UserInputManager.UserAction.LeftAxisMove) {
      Vector2 dir = (Vector2)payload;
      ResetCurrentScene(dir);

      if (MovementEnabled && !GamePaused) {
        Movement(dir);
      }
    }
    if (action == UserInputManager.UserAction.DPADMove) {
      Vector2 dir = (Vector2)payload;
      ResetCurrentScene(dir);
      if (MovementEnabled && !GamePaused && dir.sqrMagnitude > 0f) {
        Movement(dir, dpad: true);
      }
    }
    if (action == UserInputManager.UserAction.StartRunButton) {
      m_run = true;
    }
    if (action == UserInputManager.UserAction.StopRunButton) {
      m_run = false;
    }
    if (action == UserInputManager.UserAction.FastTurn) {
      FastTurnTrigger = true;
    }

    // A fast turn advances one step per ManageInput call of any kind, so its pace follows how
    // often input arrives.
    if (FastTurnTrigger)
      FastTurn();
  }

  /// <summary>
  /// Colliders currently counted as stairs; a non-empty list selects stair speeds. Remove takes out
  /// one entry per exit.
  /// </summary>
  List<Collider> stairsColliders = new List<Collider>();
  private void OnCollisionEnter(Collision collision) {
    // Measures the angle between the first contact normal and world up; only stair contacts within
    // 45 degrees of up are counted.
    float angle = Vector3.SignedAngle(collision.contacts[0].normal, Vector3.up, Vector3.up);
    if (collision.collider.tag == "Stairs" && Mathf.Abs(angle) <= 45) {
      // Stops the fade started on exit so it cannot overwrite the new RotationAngle values.
      if (LeanTween.isTweening(SmoothRotationAngleTween))
        LeanTween.cancel(SmoothRotationAngleTween);

      stairsColliders.Add(collision.collider);
    }
  }

  public float floorAngle;
  public float rotationAngle;

  /// <summary>
  /// Uses only the first contact. On a flat tread the raw angle between normal and forward is 90
  /// and the floor angle 0, so rotationAngle is −3·90 + 270 = 0 (climbing) and RotationAngle
  /// becomes MapValue(0, 160, −1, 1, 0) = −1.
  /// </summary>
  private void OnCollisionStay(Collision collision) {
    Vector3 normal = collision.contacts[0].normal;
    float temp = Vector3.SignedAngle(normal, Vector3.up, Vector3.up);
    Debug.DrawLine(transform.position, transform.position + normal * 20, Color.blue);
    if (collision.collider.tag == "Stairs") {
      float tempRotationAngle = Vector3.SignedAngle(normal, transform.forward, Vector3.up);

      if (tempRotationAngle > 0) {
        tempRotationAngle -= (temp);
        tempRotationAngle = -3 * (tempRotationAngle) + 270;
      }
      else if (tempRotationAngle < 0) {
        tempRotationAngle += (temp);
        tempRotationAngle = -(3 * tempRotationAngle + 270);
      }

      rotationAngle = tempRotationAngle;
      floorAngle = temp;

      float normalizedTempRotationAngle = MapValue(0, 160, -1, 1, Mathf.Abs(rotationAngle));
      m_anim.SetFloat("RotationAngle", (normalizedTempRotationAngle));
    }
  }

  /// <summary>
  /// Fades RotationAngle to 0 over 0.5 seconds and keeps the tween id so a new stair contact can
  /// cancel it.
  /// </summary>
  private void OnCollisionExit(Collision collision) {
    if (collision.collider.tag == "Stairs") {
      stairsColliders.Remove(collision.collider);

      floorAngle = 0;
      if (LeanTween.isTweening(SmoothRotationAngleTween))
        LeanTween.cancel(SmoothRotationAngleTween);
      SmoothRotationAngleTween = LeanTween.value(gameObject, m_anim.GetFloat("RotationAngle"), 0f, 0.5f).setOnUpdate((float value) => SetRotationAngle(value)).id;
    }
  }

  /// <summary>
  /// Update callback for the RotationAngle fade tween.
  /// </summary>
  void SetRotationAngle(float value) {
    m_anim.SetFloat("RotationAngle", value);
  }

  /// <summary>
  /// Every speed, and the ranges used to normalize Move, are scaled by this value.
  /// </summary>
  float GetCurrentSpeedMultiplier() {
    if (m_playerController.IsWounded())
      return m_woundedMultiplier;
    return m_neutralSpeedMultiplier;
  }
}
