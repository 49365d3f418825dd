/*
 * Builds the in-game menu hierarchy in code. BuildGameplayMenu creates the GameplayMenuManager and
 * a canvas carrying a GameplayMenuGeneralView, then calls one helper per panel. Build.Set writes
 * each result into the view's or manager's private fields by name. Some pieces are shared: the top
 * panel and item grid hold each other's NavItemParent, the grab and examine panels use one
 * Gui3DObject, and one DebugBuildInfo goes to both the manager and the pause menu. The
 * option-button and description-text prefabs are cached in static fields, so later builds reuse
 * them unless they have been destroyed.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static BootUi;

// The gameplay menu (inventory, grab and examine panels, commentary, confirm dialog, fake cursor)
// as the GameplaySceneComponents scene holds it under GameplayMenuManager.
public static partial class Rooms
{
    /// <summary>
    /// Returns the manager after every panel is attached. Movement and input are only stored in the
    /// manager's private fields here. The default cursor is a plain 4x4 RGB24 texture with no
    /// mipmaps.
    /// </summary>
    static GameplayMenuManager BuildGameplayMenu(Transform parent, PlayerMovementManager movement, UserInputManager input)
    {
        GameObject go = Build.Go("GameplayMenuManager", parent);
        GameplayMenuManager menu = go.AddComponent<GameplayMenuManager>();
        Build.Set(menu, "m_userInputManager", input);
        Build.Set(menu, "m_movementManager", movement);
        Build.Set(menu, "m_defaultCursor", new Texture2D(4, 4, TextureFormat.RGB24, false));

        // The GraphicRaycaster added here is later handed to the fake cursor, so the cursor
        // raycasts against this canvas's graphics.
        GameObject canvasGo = Go("MenuCanvas", go.transform);
        canvasGo.AddComponent<Canvas>();
        GraphicRaycaster raycaster = canvasGo.AddComponent<GraphicRaycaster>();
        Transform canvas = canvasGo.transform;

        // The view and the manager point at each other: the manager's m_normalMenuView and the
        // view's m_menuManager are both set here.
        GameplayMenuGeneralView view = canvasGo.AddComponent<GameplayMenuGeneralView>();
        Build.Set(menu, "m_normalMenuView", view);
        Build.Set(view, "m_menuManager", menu);
        Build.Set(view, "EmptySprite", Build.Sprite("Empty"));

        // The canvas animator sits on General, and most panels are parented to it. The commentary,
        // full-text, confirm, hint, helper and description pieces are parented to the canvas
        // directly instead.
        GameObject general = Go("General", canvas);
        Build.Set(view, "m_generalCanvas", general);
        Build.Set(view, "canvas_Animator", CanvasAnimator(general));

        // Behind the inventory (drawn first): a click on the inventory's background closes an open
        // item menu. It covers the inventory's side only, so the fake cursor reaches the 3D puzzle
        // objects beside it.
        GameObject background = Go("BackgroundCapture", general.transform, 752f, 300f, 820f, 600f);
        ViewBackgroundInteractionCapture capture = background.AddComponent<ViewBackgroundInteractionCapture>();
        Build.Set(capture, "m_menuImageButtonBehaviour", ImageButton(background));
        Build.Set(view, "m_BackgroundInteractionCapture", capture);

        // TopPanel must run before ItemGrid because the grid needs the top panel's NavItemParent.
        // The top panel then gets the grid's NavItemParent back, so the two navigators reference
        // each other. The scroll lookup passes true so it also finds an inactive ScrollRect.
        ViewTopPannelBehaviour top = TopPanel(general.transform, out NavItemParent topNav);
        Build.Set(view, "m_viewTopPannelBehaviour", top);
        ViewItemGridBehaviour grid = ItemGrid(general.transform, topNav, out NavItemParent gridNav);
        Build.Set(view, "m_viewItemGridBehaviour", grid);
        top.itemGridReference = gridNav;
        view.itemGridScroll = grid.GetComponentInChildren<ScrollRect>(true);

        // A single Gui3DObject is shared by the examine panel and the grab panel, and its animator
        // is also given to the view.
        Gui3DObject gui3D = Gui3D(general.transform);
        Build.Set(view, "Gui3DObject_Animator", gui3D.Gui3DObjectAnimator);
        Build.Set(view, "m_viewExaminatePanel", ItemPanel<ViewExaminateMenu>("ExaminatePanel", general.transform, gui3D));
        // Only the grab panel gets a Buttons group, holding an Accept button at 640, 60.
        ViewGrabItemPanel grab = ItemPanel<ViewGrabItemPanel>("GrabItemPanel", general.transform, gui3D);
        GameObject grabButtons = Go("Buttons", grab.transform);
        Build.Set(grab, "m_buttonsParent", grabButtons);
        grab.m_acceptItemButton = TopButton("Accept", grabButtons.transform, 640f, 60f);
        Build.Set(view, "m_viewGrabItemPanel", grab);

        // MenuScene builds the fake cursor with this canvas's raycaster; only the cursor's
        // back-reference to this manager is set here.
        GameplayMenuFakeCursor cursor = MenuScene.FakeCursor(canvas, raycaster, 360f);
        cursor.m_gameplayMenuManager = menu;
        Build.Set(view, "m_fakeMenuCursor", cursor);
        Build.Set(view, "m_commentaryPanel", CommentaryPanel(canvas));
        Build.Set(view, "m_downPanel", DownPanel(general.transform));
        Build.Set(view, "m_showTextFullPanel", TextFullPanel(canvas));
        Build.Set(view, "m_ConfirmMenu", ConfirmPanel(canvas));

        // A 60x60 hint anchored at 1200, 40. Its child image has the same size at a zero offset,
        // and that image's GameObject becomes the hint's Object.
        GameObject hint = Go("ButtonHint", canvas, 1200f, 40f, 60f, 60f);
        ButtonHintView hintView = hint.AddComponent<ButtonHintView>();
        hintView.Object = Image("HintImage", hint.transform, 0f, 0f, 60f, 60f).gameObject;
        Build.Set(view, "m_buttonHintView", hintView);

        // The exit entry stores only the navButton of the TopButton. The two blockers are bare
        // GameObjects with no components added here.
        view.exitButton = TopButton("ExitButton", general.transform, 1180f, 110f, 160f, 50f).navButton;
        view.ButtonTopBlocker = Go("ButtonTopBlocker", general.transform);
        view.ButtonFullBlocker = Go("ButtonFullBlocker", general.transform);

        // The button prompts shown per menu state, in HelperState order.
        HelpersSwitcher helpers = Ui<HelpersSwitcher>("Helpers", canvas);
        // Each helper is created inactive and named "Helper" plus the enum name. Enum.GetNames
        // lists names ordered by their values, so states[i] is the object for the i-th HelperState
        // value.
        helpers.states = new List<GameObject>();
        foreach (string state in System.Enum.GetNames(typeof(HelpersSwitcher.HelperState)))
        {
            GameObject helper = Go("Helper" + state, helpers.transform);
            helper.SetActive(false);
            helpers.states.Add(helper);
        }
        menu.helperSwitcher = helpers;

        menu.descriptionTextManager = DescriptionTexts(canvas);
        // One DebugBuildInfo is built and shared: it is stored in the manager and also passed to
        // PauseMenu, which puts it on the options view.
        DebugBuildInfo debugInfo = DebugInfo(canvas);
        Build.Set(menu, "m_debugBuildInfo", debugInfo);
        view.m_optionsMenu = PauseMenu(canvas, debugInfo);
        menu.saveScreenController = SaveScreen(canvas);
        return menu;
    }

    // The canvas animator only holds the portrait blend the commentary sets.
    static Animator CanvasAnimator(GameObject go)
    {
        // One float parameter and a single Idle state with no transitions, so setting
        // EnablePortrait never changes state.
        AnimatorControllerAsset controller = new AnimatorControllerAsset("GameplayCanvas");
        controller.AddParameter("EnablePortrait", AnimatorControllerParameterType.Float);
        controller.AddLayer("Base Layer").stateMachine.AddState("Idle");
        Animator animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        return animator;
    }

    /// <summary>
    /// The out NavItemParent is created under TopPanel and handed back so ItemGrid can link to it.
    /// </summary>
    static ViewTopPannelBehaviour TopPanel(Transform parent, out NavItemParent nav)
    {
        GameObject go = Go("TopPanel", parent);
        ViewTopPannelBehaviour top = go.AddComponent<ViewTopPannelBehaviour>();
        GameObject items = Go("Items", go.transform);
        Build.Set(top, "m_panelItemsParent", items);
        // Three tab buttons sit in a row at y 660, 240 pixels apart (x 400, 640 and 880).
        Build.Set(top, "m_buttonItem", TopButton("TabItems", items.transform, 400f, 660f));
        Build.Set(top, "m_buttonResources", TopButton("TabResources", items.transform, 640f, 660f));
        Build.Set(top, "m_buttonFile", TopButton("TabFiles", items.transform, 880f, 660f));
        Image heart = Image("Heart", items.transform, 80f, 620f, 60f, 60f);
        LeanTweetAnimationHeart heartAnimation = heart.gameObject.AddComponent<LeanTweetAnimationHeart>();
        heartAnimation.heart = heart;
        Build.Set(top, "heartAnimation", heartAnimation);
        Build.Set(top, "toraxBox", Image("Torax", items.transform, 80f, 540f, 80f, 80f));
        Build.Set(top, "weaponImage", Image("Weapon", items.transform, 1160f, 620f, 120f, 60f));
        Build.Set(top, "weaponBulletCount", CountBadge("WeaponBullets", items.transform, 1160f, 570f));
        Build.Set(top, "statusText", Text("Status", items.transform, "", 180f, 630f));
        // The three colours are set to green, yellow and red.
        top.carolineHealthText = AutoText("HealthText", items.transform, "", 180f, 600f);
        top.fineColor = Color.green;
        top.cautionColor = Color.yellow;
        top.dangerColor = Color.red;
        nav = Ui<NavItemParent>("TopNav", go.transform);
        top.navItemReference = nav;
        return top;
    }

    /// <summary>
    /// Takes the top panel's navigator as input and returns its own through nav, so the caller can
    /// complete the two-way link.
    /// </summary>
    static ViewItemGridBehaviour ItemGrid(Transform parent, NavItemParent topNav, out NavItemParent nav)
    {
        GameObject go = Go("ItemGrid", parent);
        ViewItemGridBehaviour grid = go.AddComponent<ViewItemGridBehaviour>();
        GameObject panel = Go("PanelItems", go.transform);
        Build.Set(grid, "m_panelItems", panel);

        // The scroll has a vertical Scrollbar child. Its Content object is stored as
        // m_gridItemsParent and also holds the slot template.
        ScrollRect scroll = Ui<ScrollRect>("Scroll", panel.transform);
        scroll.verticalScrollbar = Ui<Scrollbar>("Scrollbar", scroll.transform);
        Build.Set(grid, "m_gridItemsScroll", scroll);
        GameObject content = Go("Content", scroll.transform);
        Build.Set(grid, "m_gridItemsParent", content.transform);
        Build.Set(grid, "bottomItemNameText", AutoText("ItemName", panel.transform, "", 752f, 40f));

        grid.baseButton = GridSlot(content.transform);
        nav = Ui<NavItemParent>("GridNav", go.transform);
        grid.navItemReference = nav;
        grid.topPanelReference = topNav;
        Build.Set(grid, "m_itemMenuOptionBehaviour", ItemOptions(panel.transform));
        return grid;
    }

    // The slot the grid clones for each item.
    static ButtonItemGameplayMenuBehaviour GridSlot(Transform parent)
    {
        // A 250x250 slot at 480, 520. The three border images cover the whole slot, while the item
        // image is 200x200, leaving 25 pixels on each side. The item-count and clip-count badges
        // mirror each other at x 80 and -80, both 100 pixels below centre.
        GameObject go = Go("SlotTemplate", parent, 480f, 520f, 250f, 250f);
        MenuImageButtonBehaviour image = ImageButton(go);
        ButtonItemGameplayMenuBehaviour slot = go.AddComponent<ButtonItemGameplayMenuBehaviour>();
        slot.navButton = go.AddComponent<NavItemButton>();
        Build.Set(slot, "m_buttonBehaviour", image);
        Build.Set(slot, "m_borderImage", Image("Border", go.transform, 0f, 0f, 250f, 250f));
        Build.Set(slot, "m_selectedBorderImage", Image("SelectedBorder", go.transform, 0f, 0f, 250f, 250f));
        Build.Set(slot, "m_combiningBorderImage", Image("CombiningBorder", go.transform, 0f, 0f, 250f, 250f));
        // Anchor for the item's option list, 60 pixels below the slot's centre.
        Build.Set(slot, "m_parentableMenuOptionTransform", Go("OptionsAnchor", go.transform, 0f, -60f).GetComponent<RectTransform>());
        Build.Set(slot, "m_itemImage", Image("Item", go.transform, 0f, 0f, 200f, 200f));
        Build.Set(slot, "TopPanelWeaponReference", Image("WeaponReference", go.transform));
        Build.Set(slot, "m_itemEquippedObject", Go("Equipped", go.transform));
        Build.Set(slot, "m_itemCount", CountBadge("Count", go.transform, 80f, -100f));
        Build.Set(slot, "m_weaponClipCount", CountBadge("Clip", go.transform, -80f, -100f));
        return slot;
    }

    // The pop-up list of an item's actions (use, examine, combine...).
    static ItemMenuOptionBehaviour ItemOptions(Transform parent)
    {
        GameObject go = Go("ItemOptions", parent);
        ItemMenuOptionBehaviour options = go.AddComponent<ItemMenuOptionBehaviour>();
        GameObject root = Go("Root", go.transform);
        // m_rootObject and m_internalItems are the RectTransforms of the Root and Buttons objects,
        // so the list's buttons sit one level under the root.
        Build.Set(options, "m_rootObject", root.GetComponent<RectTransform>());
        // The option buttons stack downwards, as the list's layout group lays them out.
        GameObject buttons = Go("Buttons", root.transform);
        buttons.AddComponent<VerticalStack>();
        Build.Set(options, "m_internalItems", buttons.GetComponent<RectTransform>());
        Build.Set(options, "ButtonPrefab", OptionButtonPrefab());
        options.navItemReference = Ui<NavItemParent>("OptionsNav", go.transform);
        return options;
    }

    /// <summary>
    /// Holds the option-button prefab after the first call. The Unity null check below rebuilds it
    /// if the cached object has been destroyed.
    /// </summary>
    static GameObject s_optionButton;

    static GameObject OptionButtonPrefab()
    {
        if (s_optionButton == null)
        {
            // Every option button carries an image behaviour, a border image and a TMP text. The
            // MultilanguageUIAutotext also points at that same text.
            s_optionButton = EngineHost.CreatePrefab("ItemOptionButton", go =>
            {
                go.AddComponent<RectTransform>();
                MenuImageButtonBehaviour image = ImageButton(go);
                ItemOptionMenuButtonBehaviour button = go.AddComponent<ItemOptionMenuButtonBehaviour>();
                TextMeshProUGUI text = Text("Text", go.transform);
                Build.Set(button, "m_menuImageBehaviour", image);
                Build.Set(button, "m_buttonBorderImage", Image("Border", go.transform));
                Build.Set(button, "m_buttonText", text);
                button.navButton = go.AddComponent<NavItemButton>();
                go.AddComponent<MultilanguageUIAutotext>().tmpText = text;
            });
        }
        return s_optionButton;
    }

    // The 3D view of an item in the grab and examine panels, with its own camera and animator.
    static Gui3DObject Gui3D(Transform parent)
    {
        // Away from the rooms, the item two metres before its camera.
        GameObject go = Build.Go("Gui3DObject", parent);
        // The object is pushed 100 units down, and the rotated item sits 2 units in front of the
        // object's origin.
        go.transform.localPosition = new Vector3(0f, -100f, 0f);
        Gui3DObject gui3D = go.AddComponent<Gui3DObject>();
        GameObject rotate = Build.Go("ToRotate", go.transform);
        rotate.transform.localPosition = new Vector3(0f, 0f, 2f);
        rotate.AddComponent<MeshRenderer>();
        Build.Set(gui3D, "m_toRotateObject", rotate.transform);
        Camera camera = Build.Add<Camera>("Gui3DCamera", go.transform);
        // The camera is added disabled, so it renders nothing until something enables it.
        camera.enabled = false;
        Build.Set(gui3D, "m_camera", camera);
        gui3D.SonidoZoom = go.AddComponent<AudioSource>();

        // Empty until an item rotates in (the clip's event tells the object it is in view); after
        // it rotates out the animator rests in "Disabled", which the menu states wait for.
        AnimatorControllerAsset controller = new AnimatorControllerAsset("Gui3DObject");
        // A RotateObjectIn trigger and an isExit bool. None of the transitions built here use
        // isExit.
        controller.AddParameter("RotateObjectIn", AnimatorControllerParameterType.Trigger);
        controller.AddParameter("isExit", AnimatorControllerParameterType.Bool);
        AnimatorStateMachine machine = controller.AddLayer("Base Layer").stateMachine;
        AnimatorState empty = machine.AddState("Empty");
        AnimatorState disabled = machine.AddState("Disabled");
        // The clip scales the item up from nothing (OnItemLoaded sets its scale to zero).
        AnimationClip inClip = new AnimationClip { name = "RotateObjectIn", length = 0.5f };
        // The same curve is applied on x, y and z: scale goes from 0 at 0 s to 1 at 0.4 s, and
        // holds for the remaining 0.1 s of the 0.5 s clip. The OnItemInReady event fires at 0.4 s,
        // the moment the item reaches full size.
        foreach (string axis in new[] { "x", "y", "z" })
        {
            inClip.SetCurve("ToRotate", typeof(Transform), "localScale." + axis, new AnimationCurve(new Keyframe(0f, 0f), new Keyframe(0.4f, 1f)));
        }
        inClip.events = new[] { new AnimationEvent { time = 0.4f, functionName = "OnItemInReady" } };
        AnimatorState rotateIn = machine.AddState("RotateObjectIn", inClip);
        AnimatorState idle = machine.AddState("Idle");
        AnimatorState rotateOut = machine.AddState("RotateItemOut", new AnimationClip { name = "RotateItemOut", length = 0.5f });
        // The trigger starts RotateObjectIn from either Empty or Disabled, with no blend time.
        empty.AddTransition(rotateIn).AddCondition(AnimatorConditionMode.If, 0f, "RotateObjectIn").duration = 0f;
        disabled.AddTransition(rotateIn).AddCondition(AnimatorConditionMode.If, 0f, "RotateObjectIn").duration = 0f;
        // With exit time 1 and zero duration, RotateObjectIn jumps to Idle just as its 0.5 s clip
        // ends. RotateItemOut, whose 0.5 s clip has no curves, moves to Disabled the same way.
        AnimatorStateTransition toIdle = rotateIn.AddTransition(idle);
        toIdle.hasExitTime = true;
        toIdle.exitTime = 1f;
        toIdle.duration = 0f;
        AnimatorStateTransition toDisabled = rotateOut.AddTransition(disabled);
        toDisabled.hasExitTime = true;
        toDisabled.exitTime = 1f;
        toDisabled.duration = 0f;
        Animator animator = go.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        gui3D.Gui3DObjectAnimator = animator;
        return gui3D;
    }

    /// <summary>
    /// Works for any ViewBaseItemInteraction. Both callers pass the same gui3D, so each panel shows
    /// the same 3D object through its own 500x500 RawImage at 640, 400. m_nonTextPanels is set to
    /// an empty array rather than null.
    /// </summary>
    static T ItemPanel<T>(string name, Transform parent, Gui3DObject gui3D) where T : ViewBaseItemInteraction
    {
        GameObject go = Go(name, parent);
        T panel = go.AddComponent<T>();
        GameObject items = Go("Items", go.transform);
        RawImage raw = Ui<RawImage>("View", items.transform, 640f, 400f, 500f, 500f);
        ImageViewRotation rotation = raw.gameObject.AddComponent<ImageViewRotation>();
        Build.Set(rotation, "rawImage", raw);
        Build.Set(panel, "m_imageViewRotation", rotation);
        Build.Set(panel, "m_panelItemsParent", items);
        GameObject textPanel = Go("TextPanel", items.transform, 640f, 130f, 900f, 100f);
        Build.Set(panel, "m_textPanel", textPanel);
        Build.Set(panel, "m_nonTextPanels", new GameObject[0]);
        Build.Set(panel, "m_gui3DObject", gui3D);
        Build.Set(panel, "m_descriptionText", Text("Description", textPanel.transform));
        panel.actionDesctiptionPanel = Go("ActionDescription", items.transform);
        return panel;
    }

    static ViewCommentaryPanel CommentaryPanel(Transform parent)
    {
        GameObject go = Go("CommentaryPanel", parent);
        ViewCommentaryPanel panel = go.AddComponent<ViewCommentaryPanel>();
        GameObject items = Go("PanelItems", go.transform);
        // Panel items start inactive, so the commentary is hidden until shown.
        items.SetActive(false);
        // The first child holds the portraits, one image per side.
        GameObject portraits = Go("Portraits", items.transform);
        // Portraits is made before Text, Status and the two backgrounds, so it stays the first
        // child of PanelItems. Creating another child ahead of it would break that order.
        Image("PortraitLeft", portraits.transform);
        Image("PortraitRight", portraits.transform);
        Build.Set(panel, "PanelItems", items);
        Build.Set(panel, "PanelText", Text("Text", items.transform, "", 640f, 140f));
        Build.Set(panel, "TextStatus", Text("Status", items.transform, "", 1100f, 60f));
        // NextText and ExitText are plain strings, not localisation lookups made here.
        Build.Set(panel, "NextText", "Next");
        Build.Set(panel, "ExitText", "Exit");
        Build.Set(panel, "TypewriterTextManager", Typewriter(go));
        Build.Set(panel, "backgroundBig", Go("BackgroundBig", items.transform).GetComponent<RectTransform>());
        Build.Set(panel, "backgroundSmall", Go("BackgroundSmall", items.transform).GetComponent<RectTransform>());
        return panel;
    }

    /// <summary>
    /// Adds two AudioSources on their own child objects, each with a single clip from Build.Clip:
    /// 0.05 for typing and 0.2 for the next line. The commentary panel and every description-text
    /// prefab share this helper.
    /// </summary>
    static TypewriterTextManager Typewriter(GameObject go)
    {
        TypewriterTextManager typewriter = go.AddComponent<TypewriterTextManager>();
        typewriter.TypewriterSource = Build.Add<AudioSource>("TypewriterSource", go.transform);
        typewriter.NextLineSource = Build.Add<AudioSource>("NextLineSource", go.transform);
        typewriter.TypewriterClips = new[] { Build.Clip("Typewriter", 0.05f) };
        typewriter.NextLineClips = new[] { Build.Clip("NextLine", 0.2f) };
        return typewriter;
    }

    static ViewDownPanel DownPanel(Transform parent)
    {
        GameObject go = Go("DownPanel", parent);
        ViewDownPanel panel = go.AddComponent<ViewDownPanel>();
        GameObject items = Go("Items", go.transform);
        Build.Set(panel, "m_panelItemsParent", items);
        // A 160x50 exit button near the bottom right, at 1180, 40.
        Build.Set(panel, "m_exitbutton", TopButton("Exit", items.transform, 1180f, 40f, 160f, 50f));
        return panel;
    }

    static ShowTextFullPanel TextFullPanel(Transform parent)
    {
        GameObject go = Go("TextFullPanel", parent);
        ShowTextFullPanel panel = go.AddComponent<ShowTextFullPanel>();
        GameObject items = Go("Items", go.transform);
        Build.Set(panel, "PanelItemsParent", items);
        Build.Set(panel, "m_text", Text("Text", items.transform, "", 640f, 400f));
        // Back sits at 640, 60. The page arrows are 80x80 at x 200 and 1080, and the current and
        // maximum page labels sit side by side at x 600 and 680.
        Build.Set(panel, "m_backButton", OptionButton("Back", items.transform, "", 640f, 60f));
        GameObject pages = Go("Pages", items.transform);
        PageMovement movement = pages.AddComponent<PageMovement>();
        Build.Set(movement, "m_leftButton", OptionButton("Left", pages.transform, "", 200f, 360f, 80f, 80f));
        Build.Set(movement, "m_rightButton", OptionButton("Right", pages.transform, "", 1080f, 360f, 80f, 80f));
        Build.Set(movement, "m_currentPage", Text("CurrentPage", pages.transform, "", 600f, 120f));
        Build.Set(movement, "m_maxPageCount", Text("MaxPage", pages.transform, "", 680f, 120f));
        Build.Set(panel, "m_pageMovement", movement);
        return panel;
    }

    static ViewConfirmExit ConfirmPanel(Transform parent)
    {
        GameObject go = Go("ConfirmExit", parent);
        ViewConfirmExit panel = go.AddComponent<ViewConfirmExit>();
        GameObject items = Go("Items", go.transform);
        Build.Set(panel, "m_panelItemsParent", items);
        Build.Set(panel, "m_exitbutton", TopButton("Exit", items.transform, 500f, 320f));
        // Exit and Cancel sit side by side at y 320, 280 pixels apart.
        Build.Set(panel, "m_cancelbutton", TopButton("Cancel", items.transform, 780f, 320f));
        return panel;
    }

    // The description texts that type out in the HUD (a prefab per alignment).
    static DescriptionTextManager DescriptionTexts(Transform parent)
    {
        GameObject go = Go("DescriptionTexts", parent);
        DescriptionTextManager manager = go.AddComponent<DescriptionTextManager>();
        // Two prefabs, centre-aligned and left-aligned, come from the name-keyed cache.
        // AlternateCanvas is a separate empty object under the same parent.
        manager.baseDescriptionTextCenter = DescriptionTextPrefab("DescriptionTextCenter");
        manager.baseDescriptionTextLeft = DescriptionTextPrefab("DescriptionTextLeft");
        manager.alternateCanvas = Go("AlternateCanvas", parent);
        return manager;
    }

    /// <summary>
    /// Caches description-text prefabs by name, so repeated builds with the same name return the
    /// same prefab.
    /// </summary>
    static readonly Dictionary<string, GameObject> s_descriptionTexts = new Dictionary<string, GameObject>();

    static GameObject DescriptionTextPrefab(string name)
    {
        GameObject prefab;
        // The prefab is rebuilt when the name is missing or when the cached prefab has been
        // destroyed; the new one then replaces the old entry.
        if (!s_descriptionTexts.TryGetValue(name, out prefab) || prefab == null)
        {
            prefab = EngineHost.CreatePrefab(name, go =>
            {
                go.AddComponent<RectTransform>();
                DescriptionText text = go.AddComponent<DescriptionText>();
                text.textMesh = Text("Text", go.transform);
                text.bg = Image("Background", go.transform).gameObject;
                // The background gets a UITransitionEffect, and each prefab gets its own
                // typewriter with two audio sources.
                text.bg.AddComponent<Coffee.UIEffects.UITransitionEffect>();
                text.typewriterManager = Typewriter(go);
            });
            s_descriptionTexts[name] = prefab;
        }
        return prefab;
    }

    static DebugBuildInfo DebugInfo(Transform parent)
    {
        GameObject go = Go("DebugBuildInfo", parent);
        DebugBuildInfo info = go.AddComponent<DebugBuildInfo>();
        // Each text sits under its own row object: version, scene, last door and FPS.
        info.gameVersion = Text("Version", Go("VersionRow", go.transform).transform);
        info.currentScene = Text("Scene", Go("SceneRow", go.transform).transform);
        info.lastDoor = Text("Door", Go("DoorRow", go.transform).transform);
        info.fpsCount = Text("Fps", Go("FpsRow", go.transform).transform);
        return info;
    }
}
