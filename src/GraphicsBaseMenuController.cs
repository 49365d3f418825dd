/*
 * Graphics options panel: InitialSetup wraps each of seven option buttons in a behaviour with a
 * press callback and a refresh callback, registers them with the base panel and collects their
 * navigation items. Each press callback asks QualitySettingsManager to step a setting by pos and
 * shows the label at the returned index in that setting's text list; each refresh callback reads
 * the current value and shows its label the same way. OnDestroy tears the behaviours down and
 * drops every reference, so InitialSetup has to run before it.
 */
using System.Collections.Generic;
using UnityEngine;

public class GraphicsBaseMenuController : BaseMenuPanelController
{
    public OptionMenuButtonController ButtonTextureQuality;
    private OptionMenuButtonBaseBehaviour _textureQuality;

    public OptionMenuButtonController ButtonShadowQuality;
    private OptionMenuButtonBaseBehaviour _shadowQuality;
    
    public OptionMenuButtonController ButtonVSync;
    private OptionMenuButtonBaseBehaviour _vSync;
    
    public OptionMenuButtonController ButtonSResolution;
    private OptionMenuButtonBaseBehaviour _sResolution;
    
    public OptionMenuButtonController ButtonAntialiasing;
    private OptionMenuButtonBaseBehaviour _antialiasing;
    
    public OptionMenuButtonController ButtonMotionBlur;
    private OptionMenuButtonBaseBehaviour _motionBlur;
    
    public OptionMenuButtonController ButtonGrain;
    private OptionMenuButtonBaseBehaviour _grain;

    private List<INavItem> navItems = new List<INavItem>();

    /// <summary>
    /// Indexed by the texture quality value: 0 shows Menu_VeryHigh and 3 Menu_Low, so a value
    /// outside 0 to 3 throws when looked up.
    /// </summary>
    private List<string> textureTextID = new List<string>()
    {
        "Menu_VeryHigh",
        "Menu_High",
        "Menu_Mid",
        "Menu_Low",
    };

    /// <summary>
    /// Ordered the other way from the texture list: index 0 is Menu_Low and 3 Menu_VeryHigh, so the
    /// same number means opposite levels for textures and shadows.
    /// </summary>
    private List<string> shadowQualityTextID = new List<string>()
    {
        "Menu_Low",
        "Menu_Mid",
        "Menu_High",
        "Menu_VeryHigh",
    };

    /// <summary>
    /// Index 0 shows Menu_Off and 1 Menu_On; only values 0 and 1 have a label.
    /// </summary>
    private List<string> vSyncTextID = new List<string>()
    {
        "Menu_Off",
        "Menu_On",
    };
    
    /// <summary>
    /// These labels are passed to SetMultilangID like the others, indexed from 0 for 720P up to 3
    /// for 4K.
    /// </summary>
    private List<string> sResolutionTextID = new List<string>()
    {
        "720P",
        "1080P",
        "1440P",
        "4K",
    };

    /// <summary>
    /// Index 0 is no antialiasing, then FXAA, SMAA and TAA for 1 to 3.
    /// </summary>
    private List<string> antiAliasTextID = new List<string>()
    {
        "Menu_None",
        "Menu_FXAA",
        "Menu_SMAA",
        "Menu_TAA",
    };
    
    /// <summary>
    /// Indexed by the motion blur bool turned into 0 for off and 1 for on.
    /// </summary>
    private List<string> mBlurTextID = new List<string>()
    {
        "Menu_Off",
        "Menu_On",
    };
    
    private List<string> grainTextID = new List<string>()
    {
        "Menu_Off",
        "Menu_On",
    };

    /// <summary>
    /// The behaviours are dereferenced with no null check, so this expects InitialSetup to have
    /// filled them; each is destroyed before its field is cleared.
    /// </summary>
    public override void OnDestroy()
    {
        base.OnDestroy();
        navItems?.Clear();
        navItems = null;
        _textureQuality.Destroy();
        _textureQuality = null;
        _shadowQuality.Destroy();
        _shadowQuality = null;
        _vSync.Destroy();
        _vSync = null;
        _sResolution.Destroy();
        _sResolution = null;
        _antialiasing.Destroy();
        _antialiasing = null;
        _motionBlur.Destroy();
        _motionBlur = null;
        _grain.Destroy();
        _grain = null;
        ButtonTextureQuality = null;
        ButtonShadowQuality = null;
        ButtonVSync = null;
        ButtonSResolution = null;
        ButtonAntialiasing = null;
        ButtonMotionBlur = null;
        ButtonGrain = null;
    }

    public override void InitialSetup()
    {
        base.InitialSetup();
        
        // Each button gets a behaviour bound to its own pair of press and refresh callbacks.
        _textureQuality = new OptionMenuButtonBaseBehaviour(ButtonTextureQuality, OnTextureQualityPress, OnTextureQualityForceUpdate);
        _shadowQuality = new OptionMenuButtonBaseBehaviour(ButtonShadowQuality, OnShadowQualityPress, OnShadowQualityForceUpdate);
        _vSync = new OptionMenuButtonBaseBehaviour(ButtonVSync, OnVSyncPress, OnVSyncForceUpdate);
        _sResolution = new OptionMenuButtonBaseBehaviour(ButtonSResolution, OnSResolutionPress, OnSResolutionForceUpdate);
        _antialiasing = new OptionMenuButtonBaseBehaviour(ButtonAntialiasing, OnAntialiasingPress, OnAntialiasingForceUpdate);
        _motionBlur = new OptionMenuButtonBaseBehaviour(ButtonMotionBlur, OnMotionBlurPress, OnMotionBlurForceUpdate);
        _grain = new OptionMenuButtonBaseBehaviour(ButtonGrain, OnGrainPress, OnGrainForceUpdate);
        
        // The seven behaviours are registered in the same order as their navigation items below.
        m_options.Add(_textureQuality);
        m_options.Add(_shadowQuality);
        m_options.Add(_vSync);
        m_options.Add(_sResolution);
        m_options.Add(_antialiasing);
        m_options.Add(_motionBlur);
        m_options.Add(_grain);
        
        navItems.Add(ButtonTextureQuality.GetNavItem());
        navItems.Add(ButtonShadowQuality.GetNavItem());
        navItems.Add(ButtonVSync.GetNavItem());
        navItems.Add(ButtonSResolution.GetNavItem());
        navItems.Add(ButtonAntialiasing.GetNavItem());
        navItems.Add(ButtonMotionBlur.GetNavItem());
        navItems.Add(ButtonGrain.GetNavItem());
        
        SetNavItems(navItems);
    }

    public override INavItem GetMainNavItem()
    {
        // The texture quality button is the panel's main navigation entry.
        return ButtonTextureQuality.GetNavItem();
    }

    public override void SetNavParent(NavItemButton menuButtonNavButton)
    {
        // Points the backward link of every NavItemButton item at the given menu button; other
        // item kinds are left untouched.
        navItems.ForEach((item) =>
        {
            if (!(item is NavItemButton navbutton)) return;
            navbutton.navigationReferences.backward = menuButtonNavButton;
        });
    }
    
    private void OnTextureQualityPress(int pos)
    {
        // The returned value is the new texture index; for example a result of 1 selects Menu_High
        // from the list.
        var val = QualitySettingsManager.instance.IterateTextureQuality(pos);
        var txt = textureTextID[val];
        ButtonTextureQuality.SetMultilangID(txt);
    }
    
    private void OnTextureQualityForceUpdate()
    {
        var val = QualitySettingsManager.instance.GetTextureQuality();
        var txt = textureTextID[val];
        ButtonTextureQuality.SetMultilangID(txt);
    }
    
    private void OnShadowQualityPress(int pos)
    {
        // Same flow as texture quality, but a result of 1 selects Menu_Mid because the shadow list
        // runs from low to high.
        var val = QualitySettingsManager.instance.IterateShadowResolution(pos);
        var txt = shadowQualityTextID[val];
        ButtonShadowQuality.SetMultilangID(txt);
    }

    private void OnShadowQualityForceUpdate()
    {
        var val = QualitySettingsManager.instance.GetShadowResolution();
        var txt = shadowQualityTextID[val];
        ButtonShadowQuality.SetMultilangID(txt);
    }
    
    private void OnVSyncPress(int pos)
    {
        // The returned value must be 0 or 1, picking Menu_Off or Menu_On.
        var val = QualitySettingsManager.instance.IterateVsync(pos);
        var txt = vSyncTextID[val];
        ButtonVSync.SetMultilangID(txt);
    }

    private int GetVsync(bool vsyncOn)
    {
        return vsyncOn ? 2 : 0;
    }
    
    private void OnVSyncForceUpdate()
    {
        // Refreshes the label from the current vsync value without changing it.
        var val = QualitySettingsManager.instance.GetVsync();
        var txt = vSyncTextID[val];
        ButtonVSync.SetMultilangID(txt);        
    }
    
    private void OnSResolutionPress(int pos)
    {
        // A result of 3, for example, shows the 4K label.
        var val = QualitySettingsManager.instance.IterateResolution(pos);
        var txt = sResolutionTextID[val];
        ButtonSResolution.SetMultilangID(txt);
    }

    private void OnSResolutionForceUpdate()
    {
        var val = QualitySettingsManager.instance.GetResolution();
        var txt = sResolutionTextID[val];
        ButtonSResolution.SetMultilangID(txt);
    }
    
    private void OnAntialiasingPress(int pos)
    {
        // A result of 2 shows Menu_SMAA.
        var val = QualitySettingsManager.instance.IterateAntialias(pos);
        var txt = antiAliasTextID[val];
        ButtonAntialiasing.SetMultilangID(txt);
    }

    private void OnAntialiasingForceUpdate()
    {
        var val = QualitySettingsManager.instance.GetAntialias();
        var txt = antiAliasTextID[val];
        ButtonAntialiasing.SetMultilangID(txt);
    }

    /// <summary>
    /// Motion blur and grain ignore the size of pos: any non-zero value toggles once. The returned
    /// bool picks the label index, the effect's state: true giving On and false giving Off.
    /// </summary>
    private void OnMotionBlurPress(int pos)
    {
        if (pos == 0) return;
        var val = QualitySettingsManager.instance.IterateMotionBlur() ? 1 : 0;
        var txt = mBlurTextID[val];
        ButtonMotionBlur.SetMultilangID(txt);
    }
    
    private void OnMotionBlurForceUpdate()
    {
        // Reads the current state without toggling it, so the label can be refreshed at any time.
        var val = QualitySettingsManager.instance.GetMotionBlur() ? 1 : 0;
        var txt = mBlurTextID[val];
        ButtonMotionBlur.SetMultilangID(txt);
    }
    
    private void OnGrainPress(int pos)
    {
        if (pos == 0) return;
        var val = QualitySettingsManager.instance.IterateGrain() ? 1 : 0;
        var txt = grainTextID[val];
        ButtonGrain.SetMultilangID(txt);
    }

    private void OnGrainForceUpdate()
    {
        // Same mapping as motion blur: true shows Menu_On and false Menu_Off.
        var val = QualitySettingsManager.instance.GetGrain() ? 1 : 0;
        var txt = grainTextID[val];
        ButtonGrain.SetMultilangID(txt);        
    }
}
