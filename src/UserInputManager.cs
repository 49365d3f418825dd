/*
 * Samples Rewired input for one player each frame and turns it into UserAction events with
 * payloads. The events go both to UserActionEvent and to static listeners added through
 * ListenToActions. A static _instance, set in Awake and InitialSetup, backs every static helper,
 * so those need a live instance. The class also tracks whether a joystick or mouse/keyboard was
 * used last. It swaps prompt sprites on scene and GUI objects to match and applies Rewired layout
 * rule sets for the chosen joystick configuration. Testing shortcuts and a timed key-sequence
 * check run alongside.
 */
using System;
using System.Collections.Generic;
using Rewired;
using UnityEngine;

/// <summary>
/// Script used to track the players inputs on the game and manager when the player decides to skip a cutscene
/// </summary>
public class UserInputManager : TormentedManager
{
    /// <summary>
    /// Payloads by action: LeftAxisMove, RightAxisMove, DPADMove and DPADPressed carry a Vector2.
    /// StartRunButton carries a Tuple of two bools. FastTurn carries a Vector2 or a bool. The rest
    /// carry null or true.
    /// </summary>
    public enum UserAction //Add here every action the player do
    {
        None, //do not remove this line
        ActionateHintable, //when the player act on a object or a person
        EnterMenuButton,
        LeftAxisMove,
        StartAimButton,
        EndAimButton,
        ShootButton,
        ReloadButton,
        StartRunButton,
        StopRunButton,
        GotHitTest,
        RightAxisMove,
        DPADMove,
        FastTurn,
        Cancel,
        Examinate,
        Options,
        OpenMap,
        SkipLeft,
        SkipRight,
        FastEquipWeapon,
        Testing_AddDefaultItems,
        Testing_LaunchDebugMenu,
        DPADPressed,
        KonamiCode,
        AnyButton,
    }

    /// <summary>
    /// Singleton instance
    /// </summary>
    private static UserInputManager _instance;

    /// <summary>
    /// Receives the testing hooks for fake items, the debug panel and the key-sequence toggle.
    /// </summary>
    private IGameplaySceneManager m_sceneManager;

    /// <summary>
    /// The key-sequence check allows at most this many seconds between consecutive correct keys.
    /// </summary>
    private float m_konamiCodeMaxTime = 3f;
    private float m_konamiCodeCurrentTimer = 0f;
    private KeyCode[] m_konamiCode = new KeyCode[] { KeyCode.Z, KeyCode.E, KeyCode.F, KeyCode.C, KeyCode.K, KeyCode.L, KeyCode.Z, KeyCode.E, KeyCode.F, KeyCode.C, KeyCode.K, KeyCode.L };
    private int m_konamiCodeCurrentKey = 0;
    /// <summary>
    /// Once set, CheckKonamiCode stops checking for the life of this instance.
    /// </summary>
    private bool m_konamiCodeReady;

    #region hintable banderas
    public HintableMarks hintableMarks;

    /// <summary>
    /// Rebuilt from the active scene on each scene entry and set to null on exit. These prompts
    /// always show the MainActionButton sprite.
    /// </summary>
    public List<SwapSpriteControls> SceneHintableSprites;
    public List<SwapKeyboardControls> SwapKeyboardSprites;
    public List<SwapSpriteControls> SwapSpriteControlsGui;

    #endregion

    /// <summary>
    /// Starts as mouse/keyboard. controllerPC updates it every active frame and refreshes prompt
    /// sprites when it changes.
    /// </summary>
    private HintableMarks.PcJoystick joistickActivated = HintableMarks.PcJoystick.JoistickNo;

    public static Sprite GetHintableSprite()
    {
        return null;
    }
    private void OnDestroy()
    {
        UserActionEvent = null;
        m_OnUserAction = null;
        player = null;
        m_sceneManager = null;
        SceneHintableSprites = null;
    }

    /// <summary>
    /// The most recently awakened instance becomes _instance; the cursor is confined to the game
    /// window.
    /// </summary>
    private void Awake()
    {
        _instance = this;
        Cursor.lockState = CursorLockMode.Confined;
    }

    /// <summary>
    /// Sets the scene manager and reapplies the joystick layout. SetJoysticSetting works through
    /// _instance, so Awake must have run.
    /// </summary>
    public void SetupManager(IGameplaySceneManager sceneManager)
    {
        m_sceneManager = sceneManager;
        SetJoysticSetting(UserDataManager.CurrJoystickConfig);
    }

    /// <summary>
    /// Keeps an existing _instance and fetches the Rewired player only if Start has not already
    /// done so. Then it applies the stored joystick layout and collects the GUI keyboard prompts.
    /// </summary>
    public override void InitialSetup(ManagerRefs managerRefs, Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs, null);
        if (!_instance)
        {
            _instance = this;
        }
        if (player == null)
        {
            player = Rewired.ReInput.players.GetPlayer(playerId);
        }


        m_sceneManager = managerRefs.gameplaySceneManager;
        SetJoysticSetting(UserDataManager.CurrJoystickConfig);
        SetHintableMarksOnGuiSwapKeyboardControls();
        if (onManagerReady != null)
            onManagerReady(true);
    }

    /// <summary>
    ///  Function to get all the sprites changers that exist on the active Scene (and instantiate them on a list)
    /// </summary>
    public void SetHintableMarksOnScene()
    {
        // GetComponentsInChildren with true also collects inactive objects under each root.
        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        GameObject[] rootObjects = scene.GetRootGameObjects();

        SceneHintableSprites = new List<SwapSpriteControls>();

        foreach (var rootObject in rootObjects)
        {
            SwapSpriteControls[] swapSprites = rootObject.GetComponentsInChildren<SwapSpriteControls>(true);
            if (swapSprites != null)
            {
                SceneHintableSprites.AddRange(swapSprites);
            }
        }
    }
    /// <summary>
    ///  Function to get all the sprites changers that exist on gui scene
    /// </summary>
    public void SetHintableMarksOnGuiSwapKeyboardControls()
    {
        // The true argument includes inactive objects, across all loaded scenes.
        var SwapSpritesGuiList = FindObjectsOfType<SwapKeyboardControls>(true);

        SwapKeyboardSprites = new List<SwapKeyboardControls>();

        if(SwapSpritesGuiList != null)
        {
            SwapKeyboardSprites.AddRange(SwapSpritesGuiList);
        }
    }
    /// <summary>
    ///  Function to get all the sprites changers that exist on gui scene
    /// </summary>
    public void SetHintableMarksOnGuiSwapSpriteControls()
    {
        var SwapSpritesGuiList = FindObjectsOfType<SwapSpriteControls>(true);

        SwapSpriteControlsGui = new List<SwapSpriteControls>();

        if (SwapSpritesGuiList != null)
        {
            SwapSpriteControlsGui.AddRange(SwapSpritesGuiList);
        }

        var scene = UnityEngine.SceneManagement.SceneManager.GetActiveScene();
        GameObject[] rootObjects = scene.GetRootGameObjects();

        SceneHintableSprites = new List<SwapSpriteControls>();

        foreach (var rootObject in rootObjects)
        {
            SwapSpriteControls[] swapSprites = rootObject.GetComponentsInChildren<SwapSpriteControls>(true);
            if (swapSprites != null)
            {
                SceneHintableSprites.AddRange(swapSprites);
            }
        }
        foreach (var sceneHint in SceneHintableSprites)
        {
            if (SwapSpriteControlsGui.Contains(sceneHint))
            {
                SwapSpriteControlsGui.Remove(sceneHint);
            }
        }
    }

    /// <summary>
    ///  Function that checks whether an controller is being used to play the game
    /// </summary>
    public HintableMarks.Console SelectControllerType()
    {
        var consoleType = HintableMarks.Console.Default;

        if (joistickActivated == HintableMarks.PcJoystick.JoistickYes)
        {
            consoleType = HintableMarks.Console.Default;
        }
        else
        {
            consoleType = HintableMarks.Console.MouseKeyboard;
        }

        return consoleType;
    }

    /// <summary>
    ///  Function that checks which controller is being used to play the game, and sets the right look of the hintable Marks
    /// </summary>
    public void SetCorrectHintableMark()
    {
        var consoleType = SelectControllerType();

        foreach (var key in SwapKeyboardSprites)
        {

            var myAction = key.GetAction();
            var sprite = TranslateActionToSprite(myAction);

            key.SetAction(sprite, consoleType);
        }

        foreach (var scenehint in SceneHintableSprites)
        {

            scenehint.GetAction();
            var sprite = TranslateActionToSprite(HintableMarks.Actions.MainActionButton);

            scenehint.SetAction(sprite);
        }

        foreach (var ui in SwapSpriteControlsGui)
        {
            var myActions = ui.GetAction();
            var sprites = TranslateActionToSprite(myActions);
            ui.SetAction(sprites);
        }
    }

    /// <summary>
    /// Config A is used when CurrJoystickConfig is 0 and B for any other value. For example, config
    /// 1 with a joystick active looks up (Default, B, action).
    /// </summary>
    public Sprite TranslateActionToSprite(HintableMarks.Actions action)
    {
        var consoleType = SelectControllerType();

        var config = HintableMarks.Config.A;

        if (UserDataManager.CurrJoystickConfig == 0)
        {
            config = HintableMarks.Config.A;
        }
        else
        {
            config = HintableMarks.Config.B;
        }

        return hintableMarks.GetSprite(consoleType, config, action);
    }

    /// <summary>
    /// Prompts are gathered before sprites are applied, so the refresh covers the new scene's
    /// objects.
    /// </summary>
    public override void OnSceneEnter(Action<bool> onManagerReady)
    {
        base.OnSceneEnter(onManagerReady);
        SetHintableMarksOnGuiSwapSpriteControls();
        SetCorrectHintableMark();
        if (onManagerReady != null)
            onManagerReady(true);
    }

    public override void OnSceneExit(Action<bool> onManagerReady)
    {
        base.OnSceneExit(onManagerReady);
        SceneHintableSprites = null;

        if (onManagerReady != null)
            onManagerReady(true);
    }

    /// <summary>
    /// Reacquires the Rewired player and allows the aim release to unlock aim.
    /// </summary>
    void Start()
    {
        player = ReInput.players.GetPlayer(playerId);
        m_canUnlockAim = true;
    }

    //Delegate for external functions
    public static void ListenToActions(System.Action<UserAction, object> UserActionEvent, bool unsubscribe = false)
    {
        if (!unsubscribe)
        {
            _instance.m_OnUserAction += UserActionEvent;
        }
        else
        {
            _instance.m_OnUserAction -= UserActionEvent;
        }
    }

    //Event on input detected
    public System.Action<UserAction, object> UserActionEvent;
    //Delegate for when this has been disposed
    private System.Action<UserAction, object> m_OnUserAction;
    /// <summary>
    /// Instance subscribers are invoked first, then static listeners.
    /// </summary>
    private void OnUserActionEvent(UserAction action, object payload)
    {
        UserActionEvent?.Invoke(action, payload);
        m_OnUserAction?.Invoke(action, payload);
    }

    //Rewired related variables

    /// <summary>
    /// The Rewired Player
    /// </summary>
    public Player player;


    /// <summary>
    /// The Rewired player id of this character
    /// </summary>
    public int playerId = 0;

    private bool m_aimLocked = false;
    private bool aimbutton;

    /// <summary>
    /// If no player exists yet, it tries to fetch one once Rewired is ready and skips detection for
    /// that frame. No active controller counts as a joystick. Mouse or keyboard count as not. Any
    /// other controller type counts as a joystick.
    /// </summary>
    public void controllerPC()
    {
        if (player == null)
        {
            if (!ReInput.isReady || ReInput.players == null)
            {
                return;
            }

            player = ReInput.players.GetPlayer(playerId);
            return;
        }

        Controller lastController = player.controllers.GetLastActiveController();
        var oldState = joistickActivated;
        if (lastController == null)
        {
            joistickActivated = HintableMarks.PcJoystick.JoistickYes;
        }
        else if (lastController.type == ControllerType.Mouse || lastController.type == ControllerType.Keyboard)
        {
            joistickActivated = HintableMarks.PcJoystick.JoistickNo;
        }
        else
        {
            joistickActivated = HintableMarks.PcJoystick.JoistickYes;
        }
        if (joistickActivated!= oldState)
            SetCorrectHintableMark();
    }

    private string RulesetATagName = "Default";
    private string RulesetBTagName = "joyb";

    /// <summary>
    /// Nothing is emitted while inputs are disabled or timeScale is 0, and that includes the
    /// key-sequence check. Device detection runs first so that sprites are already correct before
    /// this frame's events fire.
    /// </summary>
    void Update()
    {
        if (!m_inputsEnabed || Time.timeScale == 0)
        {
            return;
        }

        controllerPC();
        Vector2 dpadMove = new Vector2(player.GetAxis("Horizontal DPAD"), player.GetAxis("Vertical DPAD"));

        bool confirm = player.GetButtonDown("Confirm");
        bool cancel = player.GetButtonDown("Cancel");
        aimbutton = player.GetButton("Aim");
        bool releaseAim = player.GetButtonUp("Aim");
        bool turnButton = player.GetButton("Fast Turn");
        bool runButton = player.GetButton("Run");
        bool menuButton = player.GetButton("Menu");
        bool reloadWeapon = player.GetButtonDown("Reload");
        bool optionsButton = player.GetButtonDown("Options");
        bool switchLantern = player.GetButtonDown("LanternSwitch");
        bool skipLeftButton = player.GetButtonDown("SkipLeft");
        bool skipRightButton = player.GetButtonDown("SkipRight");
        bool shootButton = player.GetButtonDown("Shoot");
        bool addItemsButton = player.GetButtonDown("AddItemsButtonA");
        bool testing_Activator = player.GetButton("TestingModifier");
        bool DebugMenu = player.GetButtonDown("OpenDebugMenuA");
        // True on a press in either direction of either DPAD axis this frame.
        bool wasDPAD = player.GetButtonDown("Horizontal DPAD") || player.GetNegativeButtonDown("Horizontal DPAD") || player.GetButtonDown("Vertical DPAD") || player.GetNegativeButtonDown("Vertical DPAD");

        // Compared with true, a null result (no active controller) counts as not a joystick here,
        // unlike in controllerPC.
        bool wasLastJoysitck = WasLastJoystick() == true;

        // A button went down this frame and no listed axis sits at full positive deflection. For
        // example, DPAD right held at 1 suppresses AnyButton, while -1 on any axis still passes.
        bool anyButtonPressed = player.GetAnyButtonDown() && player.GetAxis("Horizontal DPAD") < 1f && player.GetAxis("Vertical DPAD") < 1f && player.GetAxis("Right Horizontal Axis") < 1f && player.GetAxis("Right Vertical Axis") < 1f &&
            player.GetAxis("Horizontal Axis") < 1f && player.GetAxis("Vertical Axis") < 1f &&  player.GetAxis("Mouse Vertical Axis") < 1f && player.GetAxis("Mouse Horizontal Axis") < 1f;

        // Testing shortcuts fire when the last device was not a joystick, or with TestingModifier
        // held.
        if (addItemsButton && (!wasLastJoysitck || testing_Activator))
        {
            m_sceneManager?.Testing_AddFakeItems();
        }

        if (DebugMenu && (!wasLastJoysitck || testing_Activator))
        {
            m_sceneManager?.Testing_ToggleDebugPanel();
        }

        CheckKonamiCode();

        if (skipLeftButton)
        {
            OnUserActionEvent(UserAction.SkipLeft, null);
        }

        if (skipRightButton)
        {
            OnUserActionEvent(UserAction.SkipRight, null);
        }

        if (switchLantern)
        {
            OnUserActionEvent(UserAction.OpenMap, null);
        }

        if (optionsButton)
        {
            OnUserActionEvent(UserAction.Options, null);
        }

        if (confirm)
        {
            OnUserActionEvent(UserAction.ActionateHintable, null);
        }

        if (cancel)
        {
            OnUserActionEvent(UserAction.Cancel, null);
        }

        if (shootButton)
        {
            OnUserActionEvent(UserAction.ShootButton, null);
        }

        if (menuButton)
        {
            OnUserActionEvent(UserAction.EnterMenuButton, null);
        }

        if (wasDPAD)
        {
            OnUserActionEvent(UserAction.DPADPressed, dpadMove);
        }


        // RightAxisMove fires every active frame, even at zero.
        Vector2 rightAxis = new Vector2(player.GetAxis("Right Horizontal Axis"), player.GetAxis("Right Vertical Axis"));
        OnUserActionEvent(UserAction.RightAxisMove, rightAxis);

        Vector2 leftAxis = new Vector2(player.GetAxis("Horizontal Axis"), player.GetAxis("Vertical Axis"));

        
        // With stick idle and DPAD active, only DPADMove fires. With stick active and DPAD idle,
        // LeftAxisMove fires and the analog history shifts. With both idle, zero is sent as both
        // actions and lastStickInputNull counts 1, 2, 2 and so on. With both active, only
        // LeftAxisMove fires and the history is untouched.
        var isUsingDpad = false;
        if(leftAxis.sqrMagnitude == 0 && dpadMove.sqrMagnitude > 0)
        {
            lastStickInputNull = 0;
            OnUserActionEvent(UserAction.DPADMove, dpadMove);
            isUsingDpad = true;
        }
        else if(dpadMove.sqrMagnitude == 0 && leftAxis.sqrMagnitude > 0)
        {
            lastStickInputNull = 0;
            lastAnalogInput = currentAnalogInput;
            currentAnalogInput = leftAxis;
            OnUserActionEvent(UserAction.LeftAxisMove, leftAxis);
        }
        else if(leftAxis.sqrMagnitude == 0 && dpadMove.sqrMagnitude == 0)
        {
            lastStickInputNull = Mathf.Min(lastStickInputNull + 1, 2);
            lastAnalogInput = currentAnalogInput;
            currentAnalogInput = leftAxis;
            OnUserActionEvent(UserAction.LeftAxisMove, leftAxis);
            OnUserActionEvent(UserAction.DPADMove, leftAxis);
        }
        else
        {
            OnUserActionEvent(UserAction.LeftAxisMove, leftAxis);
        }

        // Skipped after LockAim until UnlockAim is called directly.
        if (m_canUnlockAim && releaseAim)
        {
            UnlockAim();
        }

        // Exactly one of StartAimButton or EndAimButton is sent every active frame.
        if (aimbutton)
        {
            OnUserActionEvent(UserAction.StartAimButton, true);
        }
        if (!aimbutton)
        {
            OnUserActionEvent(UserAction.EndAimButton, true);
        }

        // Both tuple items hold the same value: whether Run went down this frame. The DPAD fast
        // turn needs that frame, DPAD-driven movement and a DPAD y below -0.8.
        if (runButton)
        {
            OnUserActionEvent(UserAction.StartRunButton, new Tuple<bool, bool>(player.GetButtonDown("Run"), player.GetButtonDown("Run")));

            if (isUsingDpad && dpadMove.y < -0.8f && player.GetButtonDown("Run"))
            {
                OnUserActionEvent(UserAction.FastTurn, dpadMove);
            }
        }
        if (!runButton)
        {
            OnUserActionEvent(UserAction.StopRunButton, true);
        }

        // Sent every frame the turn button is held while the right stick is idle.
        if (turnButton && rightAxis.sqrMagnitude == 0)
        {
            OnUserActionEvent(UserAction.FastTurn, turnButton);
        }

        if (reloadWeapon)
        {
            OnUserActionEvent(UserAction.ReloadButton, true);
        }

        if (anyButtonPressed)
        {
            OnUserActionEvent(UserAction.AnyButton, null);
        }
    }

    /// <summary>
    /// Each correct key resets the timer and advances the index. A wrong key restarts at the first
    /// key without counting itself. Three seconds without a correct key also restarts. After all
    /// twelve keys, the scene manager's toggle is called once and checking ends.
    /// </summary>
    private void CheckKonamiCode()
    {
        if(!m_konamiCodeReady)
        {
            m_konamiCodeCurrentTimer += Time.deltaTime;
            var keyShouldBe = m_konamiCode[m_konamiCodeCurrentKey];

            if(m_konamiCodeCurrentTimer >= m_konamiCodeMaxTime)
            {
                m_konamiCodeCurrentKey = 0;
                m_konamiCodeCurrentTimer = 0;
                return;
            }

            // Frames without a key press only advance the timer.
            if(!Input.anyKeyDown)
            {
                return;
            }

            if(!Input.GetKeyDown(keyShouldBe))
            {
                m_konamiCodeCurrentKey = 0;
                m_konamiCodeCurrentTimer = 0;
            }
            else
            {
                m_konamiCodeCurrentTimer = 0;
                m_konamiCodeCurrentKey += 1;
                if(m_konamiCodeCurrentKey >= m_konamiCode.Length)
                {
                    m_sceneManager?.Testing_ToggleKonamiCode(true);
                    m_konamiCodeReady = true;
                }
            }
        }
    }

    //New Methods to lock/unlock the aim 
    public void UnlockAim()
    {
        m_canUnlockAim = true;
        if (!aimbutton)
        {
            m_aimLocked = false;
        }
    }

    /// <summary>
    /// Also stops Update from unlocking on aim release until UnlockAim is called.
    /// </summary>
    public void LockAim()
    {
        m_canUnlockAim = false;
        m_aimLocked = true;
    }

    /// <summary>
    /// Payload is always true; both subscriber sets receive it, even while inputs are disabled.
    /// </summary>
    public void ForceAction(UserAction action)
    {
        OnUserActionEvent(action, true);
    }

    /// <summary>
    /// Returns zero with no instance. Otherwise it reads the axis directly, ignoring the enabled
    /// flag.
    /// </summary>
    public static Vector2 GetRightAxis()
    {
        if(_instance == null)
        {
            return Vector2.zero;
        }
        return new Vector2(_instance.player.GetAxis("Right Horizontal Axis"), _instance.player.GetAxis("Right Vertical Axis"));
    }

    /// <summary>
    /// Null when no controller has been active; true only for the Joystick type.
    /// </summary>
    public static bool? WasLastJoystick()
    {
        var controller = _instance.player.controllers.GetLastActiveController();
        if(controller == null)
        {
            return null;
        }
        if(controller.type == ControllerType.Joystick)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// For a joystick, it returns the joystick element names. Otherwise it returns mouse names
    /// followed by keyboard names. The list is empty when no controller has been active.
    /// </summary>
    public static List<string> GetButtonNamesForAction(string action)
    {
        var keyStrings = new List<string>();
        var controller = _instance.player.controllers.GetLastActiveController();
        if(controller == null)
        {
            return keyStrings;
        }

        if (controller.type == ControllerType.Joystick)
        {
            foreach (var map in _instance.player.controllers.maps.ElementMapsWithAction(controller.type, action, true))
            {
                keyStrings.Add(map.elementIdentifierName);
            }
        }
        else
        {
            foreach(var map in _instance.player.controllers.maps.ElementMapsWithAction(ControllerType.Mouse, action, true))
            {
                keyStrings.Add(map.elementIdentifierName);
            }
            foreach (var map in _instance.player.controllers.maps.ElementMapsWithAction(ControllerType.Keyboard, action, true))
            {
                keyStrings.Add(map.elementIdentifierName);
            }

        }
        
        return keyStrings;
    }

    /// <summary>
    /// Writes to _instance, which may not be the object this is called on.
    /// </summary>
    public void SetInputs(bool setTo)
    {
        _instance.m_inputsEnabed = setTo;
    }

    public static void BlockInputs()
    {
        _instance.m_inputsEnabed = false;
    }

    private bool m_inputsEnabed = true;

    public static bool InputEnabled => _instance.m_inputsEnabed;

    private bool m_canUnlockAim = true;

    /// <summary>
    /// Count of consecutive frames with both stick and DPAD idle, capped at 2 and reset by any
    /// stick-only or DPAD-only input.
    /// </summary>
    public static int lastStickInputNull = 0;
    public static Vector2 lastAnalogInput = new Vector2(0, 0);
    public static Vector2 currentAnalogInput = new Vector2(0, 0);

    /// <summary>
    /// Replaces every layout rule set with the one at this index. An unknown index is logged and
    /// leaves the current rules in place. Exceptions are logged rather than thrown.
    /// </summary>
    public static void SetJoysticSetting(int value)
    {
        try
        {
            //setting our joystick 
            Rewired.ControllerMapLayoutManager.RuleSet rulesetJoy = Rewired.ReInput.mapping.GetControllerMapLayoutManagerRuleSetInstance(value);

            if (rulesetJoy == null)
            {
                Debug.Log("invalid rule");
                return;
            }

            // Remove all rule sets
            _instance.player.controllers.maps.layoutManager.ruleSets.Clear();

            // Add the rule sets you want
            _instance.player.controllers.maps.layoutManager.ruleSets.Add(rulesetJoy);

            // Apply layout rules
            _instance.player.controllers.maps.layoutManager.Apply();
        }
        catch (Exception e) { Debug.LogError(e); }
    }

    /// <summary>
    /// Also refreshes all prompt sprites, since TranslateActionToSprite reads the stored config.
    /// </summary>
    public static void SetJoySetting(int value) 
    {
        SetJoysticSetting(value);
        _instance.SetCorrectHintableMark();
    }


    /// <summary>
    /// Returns false instead of throwing when no instance or player exists.
    /// </summary>
    public static bool AcceptButtonUp()
    {
        return _instance != null && _instance.player != null && _instance.player.GetButtonUp("Confirm");
    }

    public static bool AcceptButtonDown()
    {
        return _instance != null && _instance.player != null && _instance.player.GetButtonDown("Confirm");
    }
}
