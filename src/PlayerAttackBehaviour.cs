/*
 * Runs the player's aim-and-shoot state. A controller passes in collaborators through
 * SetupComponents, calls StartBehaviour or StartBehaviourReloading on entry, routes each input
 * through ManageInput, and calls EndBehaviour on exit. Aiming picks the nearest enemy a raycast
 * can reach and tweens the body's yaw toward it, while stick or D-pad input turns the body by
 * hand. Shooting, reloading and dry-firing set canExitState to false and fire animator triggers.
 * Update sets canExitState back to true once the Fire, Reload or EmptyShot clip is 80% played, and
 * rotation input only lowers the idle rotation blend until then.
 */
using System;
using UnityEngine;

public class PlayerAttackBehaviour : MonoBehaviour {
  Rigidbody m_rigidbody = null;
  Animator m_anim = null;
  EnemiesManager m_enemiesManager;
  WeaponBase m_weaponBase = null;
  /// <summary>
  /// Multiplied by Time.deltaTime and by 30 (stick) or 50 (D-pad) to get the Slerp fraction, so at
  /// 60 fps the default 0.17 covers 8.5% or about 14% of the remaining angle per frame.
  /// </summary>
  [SerializeField] float turnSmoothTime = .17f;
  PlayerController m_playerController = null;
  Transform m_cameraTransform = null;
  Transform m_target = null;
  float currentCameraAngle = 0f;
  bool allowFreeAim = true;
  [Tooltip("Que tan rapido caroline apuntara a un enemigo automaticamente")]
  public float rotateToEnemySpeed = 0.5f;
  /// <summary>
  /// Cleared by Shoot, Reload and CheckEmptyWeapon and set again only by Update; while false, both
  /// rotation methods return after lowering the idle rotation blend.
  /// </summary>
  public bool canExitState = true;
  /// <summary>
  /// Layers the line-of-sight ray can hit; an enemy must sit on one of them, and blocking geometry
  /// must be included for walls to hide enemies.
  /// </summary>
  public LayerMask whatToHit;
  PlayerController.CharacterData m_characterData;
  public bool showAimDebugRay = false;
  PlayerMovementManager m_playerManager;
  /// <summary>
  /// Must run before any other member, since only Update checks for a null animator and the rest
  /// use these fields directly.
  /// </summary>
  public void SetupComponents(PlayerMovementManager playerManager, PlayerController.CharacterData characterData, PlayerController playerController, Rigidbody rb, Animator anim, EnemiesManager enemiesManager, WeaponBase weaponBase, Transform cameraTransform) {
    this.m_playerManager = playerManager;
    this.m_characterData = characterData;
    this.m_playerController = playerController;
    this.m_rigidbody = rb;
    this.m_anim = anim;
    this.m_enemiesManager = enemiesManager;
    this.m_weaponBase = weaponBase;
    this.m_cameraTransform = cameraTransform;
  }

  void Update() {
    if (m_anim == null)
      return;

    // Checks only base layer 0, and only the Fire, Reload and EmptyShot states; in any other state
    // canExitState keeps its value.
    if (m_anim.GetCurrentAnimatorStateInfo(0).IsName("Fire") ||
        m_anim.GetCurrentAnimatorStateInfo(0).IsName("Reload") ||
        m_anim.GetCurrentAnimatorStateInfo(0).IsName("EmptyShot"))
      if (m_anim.GetCurrentAnimatorStateInfo(0).normalizedTime >= 0.8f)
        canExitState = true;
  }

  /// <summary>
  /// Turns the body toward the stick direction relative to the camera, and nudges the legs layer
  /// weight up while turning and down while not.
  /// </summary>
  void RotateUsingAnalogAxis(Vector2 input) {
    if (canExitState == false) {
      SetIdleRotationSpeed(-0.1f);
      return;
    }
    currentCameraAngle = m_cameraTransform.eulerAngles.y;
    Vector2 inputDirection = input;
    if (inputDirection == Vector2.zero) {
      SetIdleRotationSpeed(-0.1f);
      return;
    }
    // Atan2(x, y) gives 0 for stick up and 90 for stick right, so with the camera at yaw 30 a
    // right push targets 120 degrees.
    float direction = Mathf.Atan2(inputDirection.x, inputDirection.y) * Mathf.Rad2Deg + (currentCameraAngle);
    // Wraps only values above 360, e.g. 90 + 300 = 390 becomes 30; Quaternion.Euler accepts the
    // rest as they are.
    if (direction != 0 && direction / 360 > 1f)
      direction = (direction %= 360);
    Quaternion targetRotation = Quaternion.Euler(0, direction, 0);
    Quaternion smoothRotation = Quaternion.Slerp(transform.rotation, targetRotation, turnSmoothTime * Time.deltaTime * 30);
    transform.rotation = smoothRotation;
    SetIdleRotationSpeed(0.1f);
  }

  /// <summary>
  /// Turns relative to the current facing instead of the camera, so holding a direction keeps the
  /// body turning each frame.
  /// </summary>
  void RotateUsingDPadAxis(Vector2 inputDir) {
    if (canExitState == false) {
      SetIdleRotationSpeed(-0.1f);
      return;
    }
    // Normalizing makes a diagonal such as (1, 1) into about (0.707, 0.707), which then fails the
    // exact ±1 test below.
    inputDir = inputDir.normalized;
    if (inputDir.x != 0) {
      // A pure sideways press (x = ±1, y = 0) gives ±30 degrees; a diagonal is replaced below by
      // 25 × 0.8 = ±20 degrees.
      float direction = (inputDir.y == 0 ? 30 : 20) * inputDir.x;
      if (Mathf.Abs(inputDir.x) != 1 && inputDir.x != 0)
        direction = 25f * Mathf.Sign(inputDir.x) * .8f;
      // The target is offset from the current yaw, so it moves with the body and the turn never
      // settles while input is held.
      Quaternion targetRotation = Quaternion.Euler(0, direction + transform.rotation.eulerAngles.y, 0);
      Quaternion smoothRotation = Quaternion.Slerp(transform.rotation, targetRotation, turnSmoothTime * Time.deltaTime * 50);
      transform.rotation = smoothRotation;
      SetIdleRotationSpeed(0.1f);
    } else
      SetIdleRotationSpeed(-0.1f);
  }

  /// <summary>
  /// Adds delta to IdleRotationBlend, clamps it to 0..1, and copies it to the LegsLayer weight;
  /// steps of 0.1 take ten calls to go from 0 to 1.
  /// </summary>
  private void SetIdleRotationSpeed(float delta) {
    m_anim.SetFloat("IdleRotationBlend", Mathf.Min(Mathf.Max(m_anim.GetFloat("IdleRotationBlend") + delta, 0f), 1f));
    m_anim.SetLayerWeight(m_anim.GetLayerIndex("LegsLayer"), m_anim.GetFloat("IdleRotationBlend"));
  }

  void SetAllowFreeAim(bool allow) {
    allowFreeAim = allow;
  }

  void PlayShootAnimation() {
    m_anim.SetFloat("WeaponType", m_weaponBase.GetWeaponAnimatorFloat()); // <--- Esto cambiara el tipo de puntería y disparo de las animaciones
    m_anim.SetTrigger("Shoot");
  }


  /// <summary>
  /// Uses only the yaw of the look rotation. When the tween finishes it clears allowFreeAim again.
  /// </summary>
  void RotateTowardsEnemy() {
    if (m_target != null) {
      // A zero offset gives LookRotation no direction, which is also the case when ChooseTarget
      // returns this transform.
      if (m_target.position == transform.position)
        return;
      Quaternion targetRotation = Quaternion.LookRotation(m_target.position - transform.position);
      Vector3 targetEulerRotation = targetRotation.eulerAngles;
      LeanTween.rotateY(gameObject, targetEulerRotation.y, rotateToEnemySpeed).setOnComplete(() => SetAllowFreeAim(false));
    }
  }

  /// <summary>
  /// Returns this transform when there is no manager, null when there are no enemies or none are
  /// visible, and otherwise the nearest visible enemy closer than 1000 units.
  /// </summary>
  Transform ChooseTarget() {
    if (m_enemiesManager == null) {
      return transform; // no objetivos
    }
    var enemies = m_enemiesManager.GetActiveEnemies();
    //Get the initial targets
    if (enemies == null || enemies.Count <= 0) {
      Debug.Log("no targets found");
      return null;
    }
    int target = -1;
    float dist = 1000.0f;

    for (int i = 0; i < enemies.Count; i++) {
      // A null entry is logged and skipped; the transform check only logs.
      if (enemies[i] == null) { print("enemigo nulo!"); continue; }
      if (enemies[i].transform == null) { print("transform nulo!"); }
      float temp = Vector3.Distance(transform.position, enemies[i].transform.position);
      // The distance test runs first, so a raycast is made only for enemies nearer than the best
      // one so far; with enemies at 8, 5 and 12, the third gets no raycast.
      if (temp < dist && IsInLineOfSight(enemies[i])) {
        dist = temp;
        target = i;
      }
    }
    // Also reached when every enemy is null, hidden or at least 1000 units away.
    if (target == -1) return null;
    return enemies[target].transform;
  }

  /// <summary>
  /// Casts from the camera track point toward the enemy's eyes, or its root when it has no
  /// detector, up to EnemyDetectionRange. It returns true only if the first hit on whatToHit is
  /// tagged Enemy.
  /// </summary>
  bool IsInLineOfSight(EnemyBrain enemyBrain) {

    NPCColliderDetectEnemy npcBase = enemyBrain.GetNPCColliderDetectEnemy();
    Vector3 enemyPosition;
    if (npcBase != null) {
      // An enemy whose detector lacks eyes is never targeted, and a warning is logged each time it
      // is tested.
      if (npcBase.EyesPosition == null) {
        Debug.LogWarning("can't find enemy eyes, please make sure they're assigned");
        return false;
      }
      enemyPosition = npcBase.EyesPosition.position;
    } else
      enemyPosition = enemyBrain.transform.position;

    Vector3 startPoint = m_playerController.GetCameraTrackPointReference().position;
    Vector3 directionTowardsEnemy = (enemyPosition - startPoint).normalized;

    // The debug ray stays on screen for 10 seconds, so repeated aims stack lines.
    if (showAimDebugRay)
      Debug.DrawRay(startPoint, (enemyPosition - startPoint).normalized * m_characterData.EnemyDetectionRange, Color.red, 10f);

    if (Physics.Raycast(startPoint, directionTowardsEnemy, out RaycastHit hit, m_characterData.EnemyDetectionRange, whatToHit)) {
      if (hit.transform.tag == "Enemy")
        return true;
    }
    return false;
  }

  /// <summary>
  /// The target must be chosen before RotateTowardsEnemy reads it; a null target leaves the facing
  /// unchanged while the Aiming flag still turns on.
  /// </summary>
  private void Aim() {
    m_target = ChooseTarget();
    m_anim.SetBool("Aiming", true);
    SetAllowFreeAim(false);
    RotateTowardsEnemy();
  }

  /// <summary>
  /// Locks rotation until the Fire clip is nearly done, then asks the weapon to attack and spend
  /// ammo.
  /// </summary>
  private void Shoot() {
    m_anim.SetTrigger("Shoot");
    canExitState = false;
    m_weaponBase.Attack();
    m_weaponBase.DecreaseAmmoOnShoot();
  }

  /// <summary>
  /// Refills the magazine before the animation plays, so ammo is restored at the start of the clip.
  /// </summary>
  private void Reload() {
    canExitState = false;
    m_weaponBase.ReloadMagazine();
    m_anim.SetTrigger("Reload");
  }

  /// <summary>
  /// Dry-fire path, used when the weapon can neither shoot nor reload.
  /// </summary>
  private void CheckEmptyWeapon() { // SE VUELVE EL ESTADO RELOAD AUN QUE AHORA SE ESTE HACIENDO REFERENCIA AL ESTADO EMPTYSHOOT
    canExitState = false;
    m_anim.SetTrigger("EmptyShoot");
  }

  /// <summary>
  /// WeaponType is set before Aim so the aiming pose matches the held weapon.
  /// </summary>
  public void StartBehaviour() {
    m_anim.SetFloat("WeaponType", m_weaponBase.GetWeaponAnimatorFloat());
    Aim();
  }

  /// <summary>
  /// Enters directly into a reload without choosing a target; when the weapon cannot reload, only
  /// WeaponType changes.
  /// </summary>
  public void StartBehaviourReloading() {
    m_anim.SetFloat("WeaponType", m_weaponBase.GetWeaponAnimatorFloat());
    if (m_weaponBase.CanReload())
      Reload();
  }

  /// <summary>
  /// Resets pending Shoot and Reload triggers so a press queued during this state does not fire
  /// after leaving it.
  /// </summary>
  public void EndBehaviour() {
    m_anim.ResetTrigger("Shoot");
    m_anim.ResetTrigger("Reload");
    m_anim.SetBool("Aiming", false);
    if (m_weaponBase != null)
      m_anim.SetFloat("WeaponType", m_weaponBase.GetWeaponAnimatorFloat());
  }

  /// <summary>
  /// Dado el nombre de state A y B se fija si el jugara esta transicionando del estado A al B.
  /// </summary>
  /// <returns>True si es que esta haciendo esa transicion</returns>
  public bool IsTransitioning(string state_A, string state_B) {
    // Unity names transitions "Source -> Destination", and only base layer 0 is checked.
    return m_anim.GetAnimatorTransitionInfo(0).IsName($"{state_A} -> {state_B}");
  }

  /// <summary>
  /// Checa si es que la transiciones solicitadas estan en proceso.<br />
  /// Transiciones solicitadas: <br />
    /// - Aim -> EmptyShoot.<br />
    /// - Aim -> Reload.<br />
    /// - Aim -> Fire.<br />
    /// - EmptyShoot -> Aim.<br />
    /// - Reload -> Aim.<br />
    /// - Fire -> Aim.<br />
    /// - Movement -> Aim.<br />
    /// - Movement -> Reload.<br />
    /// - Idle -> Reload.<br />
    /// - Aim -> Movement.
  /// </summary>
  /// <returns>True si es que alguna de las transiciones indicadas esta en proceso</returns>
  public bool IsInAnyTransition() {
    // Short-circuits on the first match, so at most ten transition lookups run per call.
    return IsTransitioning("Aim", "EmptyShot") ||
      IsTransitioning("Aim", "Reload") ||
      IsTransitioning("Aim", "Fire") ||

      IsTransitioning("EmptyShot", "Aim") ||
      IsTransitioning("Reload", "Aim") ||
      IsTransitioning("Fire", "Aim") ||

      IsTransitioning("Movement", "Aim") ||
      IsTransitioning("Movement", "Reload") ||
      IsTransitioning("Idle", "Reload") ||

      IsTransitioning("Aim", "Movement");
  }

  /// <summary>
  /// Each action is tested on its own. The reload button is acted on whatever the current state or
  /// canExitState.
  /// </summary>
  public void ManageInput(UserInputManager.UserAction action, System.Object payload) {
    if (action == UserInputManager.UserAction.LeftAxisMove) {
      Vector2 dir = (Vector2)payload;
      RotateUsingAnalogAxis(dir);
    }
    if (action == UserInputManager.UserAction.DPADMove) {
      Vector2 dir = (Vector2)payload;
      RotateUsingDPadAxis(dir);
    }
    if (action == UserInputManager.UserAction.ReloadButton) {
      if (m_weaponBase.CanReload())
        Reload();
    }
    //checar si es que podemos hacer la accion
    if (m_anim.GetCurrentAnimatorStateInfo(0).IsName("Aim") && action == UserInputManager.UserAction.ActionateHintable && !IsInAnyTransition()) {
      // si es que podemos hacer la accion, hacer la accion, de lo contrario no
      if (!m_playerManager.IsInLightZone()) {
        // Firing needs the Aim state, the ActionateHintable action and no listed transition;
        // outside a light zone only the shadow message is raised and nothing fires.
        m_playerController.triggerShootInShadowsMessage?.Invoke();
        return;
      }
      // Refreshed before any trigger so the shot, reload or dry-fire clip matches the weapon.
      m_anim.SetFloat("WeaponType", m_weaponBase.GetWeaponAnimatorFloat());


      // Shoots if possible, otherwise reloads if possible, otherwise dry-fires.
      if (m_weaponBase.CanShoot()) {
        Shoot();
        // Each of the three weapon types gets its own rumble; any other type gets none.
        WeaponType tipoArma = m_weaponBase.GetWeaponType();
        if (tipoArma == WeaponType.OneHanded) {
          RumbleManager.Instance.RumbleShootOneHand();
        }
        if (tipoArma == WeaponType.TwoHanded) {
          RumbleManager.Instance.RumbleShootTwoHands();
        }
        if (tipoArma == WeaponType.ElectricalStun) {
          RumbleManager.Instance.RumbleStunShoot();
        }

      } else {
        if (m_weaponBase.CanReload()) {
          Reload();
        } else {
          CheckEmptyWeapon();
        }
      }
    }
  }
}
