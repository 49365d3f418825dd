/*
 * Runs an options menu of panels chosen from a column of menu buttons plus a back button. Awake
 * wires each button to open its panel and connects each panel's back and brightness callbacks.
 * InitialSetup links the button column into a wrap-around up/down navigation ring. OnEnter shows
 * the menu, points navigation at the first panel and subscribes to input. OnExit closes the open
 * panel, unsubscribes and saves settings. OptionPressed swaps the visible panel, while
 * m_isSelected and isSwapingPanel decide when Cancel leaves the menu.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsMenuController : BaseMenuController
{
    public List<OptionMenuPanelData> panelsData;
    public ItemOptionMenuButtonBehaviour backButton;

    public GameObject panelRoot;
    /// <summary>
    /// Invoked on every way out of the menu: the back button, Cancel, the first exit from
    /// brightness, and back from a panel when the joystick is not in use.
    /// </summary>
    public System.Action EventToCallOnBackReady;

    public BrightnessMenuPanelController brightnessPanel;
    
    /// <summary>
    /// lastMenu is non-null only while an animated swap is closing it; currMenu is the panel that
    /// is open or opening.
    /// </summary>
    private OptionMenuPanelData lastMenu = null;
    private OptionMenuPanelData currMenu = null;

    /// <summary>
    /// Cancel is acted on only when no panel swap is running and this controller is selected.
    /// </summary>
    private bool isSwapingPanel = false;
    private bool m_isSelected = false;
    
    //------------------------------------------------------------------

    List<INavItem> NavMenuItems = new List<INavItem>();

    //------------------------------------------------------------------
    public override void OnDestroy()
    {
        base.OnDestroy();
        //------------------------
        NavMenuItems?.Clear();
        NavMenuItems = null;
        //------------------------
        panelRoot = null;
        //------------------------
        currMenu = null;
        lastMenu = null;
        //------------------------
        brightnessPanel = null;
        EventToCallOnBackReady = null;
        //------------------------
        backButton = null;
        //------------------------
        panelsData.ForEach(x => {
            x.Destroy();
        });
        panelsData?.Clear();
        panelsData = null;
    }

    //------------------------------------------------------------------

    private void Awake()
    {
        // C# foreach variables are per iteration, so each closure captures its own currPanelData
        // and every button and back callback refers to its own panel.
        foreach(var currPanelData in panelsData)
        {
            currPanelData.menuButton.AddPressCallback((string button) => {
                OptionPressed(currPanelData);
            });
            currPanelData.panelController.InitialSetup();
            currPanelData.panelController.SetNavParent(currPanelData.menuButton.navButton);
            //------------
            //Caso especial
            currPanelData.panelController.OnUser_PressedBackOnPanel = () => 
            {
                OnPressedBackOnPanel(currPanelData);
            };

            // Only a panel whose controller is a GeneralBaseMenuController can open the brightness
            // panel.
            if (currPanelData.panelController is GeneralBaseMenuController controller)
            {
                controller.onPressedBrightness = () => 
                {
                    OnBrightnessPressed();
                };
            }


        }

        foreach (var panel in panelsData)
        {
            //Caso especial -  Mientras el brightness panel exista dentro del GeneralMenuController
            if (panel.panelController.name == "PanelGeneral")
            {
                brightnessPanel.OnExitPanel = () => 
                {
                    OptionPressed(panel);
                };
                brightnessPanel.OnFirstExitPanel = BackButtonPressed;
            }
        }

        //Caso especial extra - Mientras el brightness panel exista dentro del GeneralMenuController
        brightnessPanel.InitialSetup();
        //------------

        backButton.AddPressCallback((string button) => {
            BackButtonPressed();
        });
    }

    private void OnBrightnessPressed()
    {
        // A fresh OptionMenuPanelData never equals currMenu by reference, so OptionPressed always
        // takes the swap path for brightness, even when brightness is already open.
        OptionPressed(new OptionMenuPanelData(){
            panelController = brightnessPanel,
        });
    }

    private void OnPressedBackOnPanel(OptionMenuPanelData panel)
    {
        // With a joystick, back from a panel returns focus to that panel's menu button and
        // reselects this controller after 0.1 s, so a later Cancel leaves the menu. With mouse or
        // keyboard, or when the last device is unknown, back leaves the options menu at once.
        if (UserInputManager.WasLastJoystick().GetValueOrDefault())
        {
            SetNavOptionsWithOpenPanel(panel);
            GameplayMenuFakeCursor.SetNavOption(panel.menuButton.navButton, true);

            // The zero-to-zero tween serves only as a timer.
            LeanTween.value(gameObject, 0, 0, 0.1f).setOnComplete(() => 
            {
                SetSelected();
            });
        }
        else
        {
            EventToCallOnBackReady?.Invoke();
        }
    }

    private void SetNavOptionsWithOpenPanel(OptionMenuPanelData panel)
    {
        INavItem MenuToGo = null;

        // With a null panel, the right link is null.
        if(panel != null)
        {
            MenuToGo = panel.panelController.GetMainNavItem();
        }

        for (var i = 0; i < NavMenuItems.Count; i++)
        {
                    
            // Neighbours wrap around. For example, with three panels plus the back button, item 0
            // has the back button above it, and the back button has item 0 below it.
            var currUp = (i > 0) ? NavMenuItems[i - 1] : NavMenuItems[NavMenuItems.Count - 1];
            var curr = NavMenuItems[i];
            var currDown =  (i < NavMenuItems.Count - 1) ? NavMenuItems[i + 1] : NavMenuItems[0];

            // Items that are not NavItemButton get no links, but they still count as neighbours of
            // the others.
            var btn = curr as NavItemButton;
            if(btn == null)
            {
                continue;
            }

            btn.navigationReferences.up = currUp;  
            btn.navigationReferences.down = currDown; 
            // Every button's right link points to the open panel's main nav item, and moving right
            // runs NavMoveRightOnSelectedMenu.
            btn.navigationReferences.right = MenuToGo;
            
            btn.OnMoveRight = () => 
            {
                NavMoveRightOnSelectedMenu(panel);
            };      
        }
    }

    private void NavMoveRightOnSelectedMenu(OptionMenuPanelData panel)
    {
        for (var i = 0; i < NavMenuItems.Count; i++)
        {
                    
            var currUp = (i > 0) ? NavMenuItems[i - 1] : NavMenuItems[NavMenuItems.Count - 1];
            var curr = NavMenuItems[i];
            var currDown =  (i < NavMenuItems.Count - 1) ? NavMenuItems[i + 1] : NavMenuItems[0];

            var btn = curr as NavItemButton;

            if(btn == null)
            {
                continue;
            }
            
            btn.navigationReferences.up = currUp;  
            btn.navigationReferences.down = currDown;
            // Clears the move-right hook so the focus handover to the panel runs only once; the
            // right link itself stays set.
            btn.OnMoveRight = null;
        }

        // Deselecting stops this controller from reacting to Cancel while the panel has focus.
        m_isSelected = false;

        panel.panelController.SetSelected();
    }

    private void BackButtonPressed()
    {
        EventToCallOnBackReady?.Invoke();
    }

    public override void InitialSetup()
    {
        // Runs only once; a second call would otherwise append the buttons to NavMenuItems again.
        if (m_panelInitializated == true) { return; }
        base.InitialSetup();

        panelRoot.SetActive(false);

        panelsData.ForEach((data) => 
        {
            NavMenuItems.Add(data.menuButton.navButton);
        });
        // The back button is always last, so it sits below the final panel button and, through the
        // wrap, above the first one.
        NavMenuItems.Add(backButton.navButton);

        for (var i = 0; i < NavMenuItems.Count; i++)
        {
            var currUp = (i > 0) ? NavMenuItems[i - 1] : NavMenuItems[NavMenuItems.Count - 1];
            var curr = NavMenuItems[i];
            var currDown =  (i < NavMenuItems.Count - 1) ? NavMenuItems[i + 1] : NavMenuItems[0];

            var btn = curr as NavItemButton;
            if(btn == null)
            {
                continue;
            }
            btn.navigationReferences.up = currUp;  
            btn.navigationReferences.down = currDown;        
        }
    }

    public override void OnEnter(System.Action onEndCallback = null, bool withAnim = true, string command = null)
    {
        //Setup inicial
        SetSelected(false);
        panelRoot.SetActive(true);

        // Zero-to-zero tweens act as delays: 0.01 s before navigation is wired, then 0.1 s more
        // before the controller is selected.
        LeanTween.value(gameObject, 0, 0, 0.01f).setOnComplete(() => 
        {
            // panelsData needs at least one entry, because the first panel is the one the buttons
            // point right to.
            var panel = panelsData[0];
            SetNavOptionsWithOpenPanel(panel);
            GameplayMenuFakeCursor.SetNavOption(panel.menuButton.navButton, true);

            LeanTween.value(gameObject, 0, 0, 0.1f).setOnComplete(() => 
            {
                SetSelected();
                
                // For "brightness", onEndCallback and withAnim go to OptionPressed and run once
                // the panel opens; otherwise the callback runs right after selection.
                if (command == "brightness") 
                {
                    var options = new OptionMenuPanelData
                    {
                        panelController = brightnessPanel
                    };

                    // OptionPressed ends by deselecting, so Cancel is ignored after this until a
                    // joystick back reselects the controller.
                    OptionPressed(options, onEndCallback, withAnim);
                } 
                else 
                {
                    onEndCallback?.Invoke();
                }
            });

            // Input is subscribed after the first delay, but selection comes 0.1 s later, so
            // Cancel is ignored in between.
            UserInputManager.ListenToActions(OnUserAction);
        });
    }

    private void OnUserAction(UserInputManager.UserAction action, object payload)
    {
        if(isSwapingPanel == false && m_isSelected == true)
        {
            if(action == UserInputManager.UserAction.Cancel)
            {
                BackButtonPressed();
            }
        }
    }

    public override void OnExit(System.Action onEndCallback = null, bool withAnim = true)
    {
        SetSelected(false);
        // The true argument removes the handler that OnEnter added.
        UserInputManager.ListenToActions(OnUserAction, true);

        panelRoot.SetActive(false);

        if (currMenu != null)
        {
            currMenu.panelController.ForcedClose();
        }

        currMenu = null;
        lastMenu = null;

        // onEndCallback waits for the settings save to finish, whatever its noError result.
        PersistentData.SettingsDataHardSave(PersistentData.GetSettingsData(), (noError) => 
        {
            onEndCallback?.Invoke();
        });
    }

    private void SetSelected(bool set = true)
    {
        m_isSelected = set;
    }

    private void OptionPressed(OptionMenuPanelData menuPressed, System.Action OnEndAction = null, bool isAnim = true)
    {
        // Panels are compared by reference.
        if (currMenu != menuPressed)
        {
            isSwapingPanel = true;

            // lastMenu holds the outgoing panel only until the replacement starts opening.
            lastMenu = currMenu;
            currMenu = menuPressed;

            if(isAnim == true)
            {
                var eventToCall = new System.Action(() =>
                {
                    lastMenu = null;
                    currMenu.panelController.OpenWithAnimation(() =>
                    {
                        isSwapingPanel = false;
                        OnEndAction?.Invoke();
                    });
                });

                // When no panel is open yet, the new one opens immediately, with no close
                // animation.
                if (lastMenu != null)
                {
                    lastMenu.panelController.CloseWithAnimation(eventToCall);
                }
                else
                {
                    eventToCall.Invoke();
                }
            }else
            {
                //Misma logica pero sin el anim
                lastMenu = null;
                
                // Without animation, the panel is force-opened and OnEndAction runs at once.
                currMenu.panelController.ForceOpen();
                isSwapingPanel = false;
                OnEndAction?.Invoke();
            }
        } 
        else
        {
            //Aqui en el caso de que esté en el mismo panel - Caso de sonido, caso especial
            var navItem = menuPressed.panelController.GetMainNavItem();
            // Pressing the open panel's button again only moves focus into that panel; OnEndAction
            // is not called on this path.
            if (navItem != null)
            {
                menuPressed.panelController.SetSelected();
                GameplayMenuFakeCursor.SetNavOption(navItem, true);
            }
        }
        
        // Always deselects, so once a panel is chosen this controller ignores Cancel until
        // something calls SetSelected again.
        SetSelected(false);
    }
}
