/*
 * Options panel for music and SFX volume. Setup wraps each button in a behaviour holding a press
 * handler and a refresh handler, then registers them as options and navigation items. A press
 * steps the volume through QualitySettingsManager and shows the returned value with a percent
 * sign. A force update redisplays the current value.
 */
using System.Collections.Generic;

public class SoundsBaseMenuController : BaseMenuPanelController
{
    public OptionMenuButtonController ButtonMusicVolume;
    public OptionMenuButtonController ButtonSFXVolume;

    OptionMenuButtonBaseBehaviour _musicVolumeBehaviour;
    OptionMenuButtonBaseBehaviour _sFXVolumeBehaviour;
    List<INavItem> navItems = new List<INavItem>();

    public override void InitialSetup()
    {
        base.InitialSetup();

        // Each behaviour pairs a button with its press handler and its force-update handler.
        _musicVolumeBehaviour = new OptionMenuButtonBaseBehaviour(ButtonMusicVolume, OnMusicVolumePress, OnMusicVolumeForceUpdate);
        _sFXVolumeBehaviour = new OptionMenuButtonBaseBehaviour(ButtonSFXVolume, OnSFXVolumePress, OnSFXVolumeForceUpdate);

        m_options.Add(_musicVolumeBehaviour);
        m_options.Add(_sFXVolumeBehaviour);

        navItems.Add(ButtonMusicVolume.GetNavItem());
        navItems.Add(ButtonSFXVolume.GetNavItem());

        // SetNavParent only walks this list, so InitialSetup must run before it.
        SetNavItems(navItems);
    }

    void OnMusicVolumePress(int pos)
    {
        // A zero direction changes nothing, and the text stays as it is.
        if (pos == 0)
        {
            return;
        }

        // The sign picks the direction: 1 raises the volume by one step and -1 lowers it.
        bool increase = pos > 0;

        string textValue = QualitySettingsManager.instance.IterateMusicVolume(increase) + "%";

        ButtonMusicVolume.SetText(textValue);
    }

    /// <summary>
    /// Shows the stored value without changing it, for example when the panel is refreshed.
    /// </summary>
    void OnMusicVolumeForceUpdate()
    {
        string textValue = QualitySettingsManager.instance.GetMusicVolume() + "%";

        ButtonMusicVolume.SetText(textValue);
    }

    void OnSFXVolumePress(int pos)
    {
        if (pos == 0)
        {
            return;
        }

        bool increase = pos > 0;

        string textValue = QualitySettingsManager.instance.IterateSFXVolume(increase) + "%";

        ButtonSFXVolume.SetText(textValue);
    }

    void OnSFXVolumeForceUpdate()
    {
        string textValue = QualitySettingsManager.instance.GetSFXVolume() + "%";

        ButtonSFXVolume.SetText(textValue);
    }

    /// <summary>
    /// Music volume is the entry point when the panel gets focus.
    /// </summary>
    public override INavItem GetMainNavItem()
    {
        return ButtonMusicVolume.GetNavItem();
    }

    /// <summary>
    /// Going back from either volume button leads to the given menu button.
    /// </summary>
    public override void SetNavParent(NavItemButton menuButtonNavButton)
    {
        navItems.ForEach(delegate (INavItem item)
        {
            // Items that are not NavItemButton are skipped.
            var btnNavItem = item as NavItemButton;

            if(btnNavItem == null)
            {
                return;
            }

            btnNavItem.navigationReferences.backward = menuButtonNavButton;
        });      
    }
}
