/*
 * General settings panel: InitialSetup wraps the language and rumble buttons in option behaviours
 * with press and refresh callbacks, hooks the brightness button to an external action and builds
 * navigation from the language and brightness buttons. Language changes go through
 * MultilanguageUIManager, and rumble lives in UserDataManager.Rumble with the rumble button's
 * label following it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering;

public class GeneralBaseMenuController : BaseMenuPanelController
{
    public OptionMenuButtonController ButtonLang;
    public OptionMenuButtonController ButtonRumble;
    
    private OptionMenuButtonBaseBehaviour _langBehaviour;
    private OptionMenuButtonBaseBehaviour _rumbleBehaviour;
    
    private List<INavItem> navItems = new List<INavItem>();

    public ItemOptionMenuButtonBehaviour buttonBrightness;
    public Action onPressedBrightness;

    public override void InitialSetup()
    {
        base.InitialSetup();
        
        _langBehaviour = new OptionMenuButtonBaseBehaviour(ButtonLang, OnLangPress, OnLangForceUpdate);
        _rumbleBehaviour = new OptionMenuButtonBaseBehaviour(ButtonRumble, OnRumblePress, OnRumbleForceUpdate);
        
        buttonBrightness.SetButton("", "", OnBrightnessPress);
        buttonBrightness.EnableButton();
        
        // Only the language behaviour is registered with the base panel here.
        m_options.Add(_langBehaviour);
        
        navItems.Add(ButtonLang.GetNavItem());
        navItems.Add(buttonBrightness.navButton);

        SetNavItems(navItems);
    }

    private void OnBrightnessPress(string x)
    {
        onPressedBrightness?.Invoke();
    }

    private void OnLangPress(int pos)
    {
        // A zero pos means no step, so the language is left unchanged; any other value is passed
        // on as is.
        if (pos == 0) return;
        MultilanguageUIManager.Instance.IterateLanguage(pos);
    }

    private void OnLangForceUpdate()
    {
        var val = MultilanguageUIManager.Instance.GetCurrentLanguage();
        // Writes back the language it just read, reapplying the current language without changing
        // it.
        MultilanguageUIManager.Instance.SetCurrentLanguage(val);
    }

    private void OnRumblePress(int pos)
    {
        if (pos == 0) return;
        // Any non-zero pos flips the stored setting once, and the label becomes Menu_On or
        // Menu_Off to match.
        var rumbleSetting = !UserDataManager.Rumble;
        UserDataManager.Rumble = rumbleSetting;
        ButtonRumble.SetMultilangID("Menu_" + (rumbleSetting ? "On" : "Off"));
    }
    
    private void OnRumbleForceUpdate()
    {
        var rumbleSetting = UserDataManager.Rumble;
        ButtonRumble.SetMultilangID("Menu_" + (rumbleSetting ? "On" : "Off"));    
    }

    public override INavItem GetMainNavItem()
    {
        return ButtonLang.GetNavItem();
    }

    public override void SetNavParent(NavItemButton menuButtonNavButton)
    {
        navItems.ForEach((item) =>
        {
            // Items that are not NavItemButton keep their backward link.
            if (!(item is NavItemButton navbutton)) return;
            navbutton.navigationReferences.backward = menuButtonNavButton;
        });
    }
}
