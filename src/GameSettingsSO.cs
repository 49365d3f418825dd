/*
 * Holds project-wide settings as a Unity asset: a default language, the selected build type, the
 * scene names the game loads, and a list of per-build-type BuildSettings. GetCorrectSetting picks
 * the entry matching selectedBuildType, building a dictionary from the list the first time and
 * answering later calls from it. Every convenience property below goes through GetCorrectSetting,
 * so each one needs an entry for the selected build type.
 */
using System.Collections.Generic;

using UnityEngine;

public class GameSettingsSO : ScriptableObject
{
    public enum BuildTypes { Full, FullCensored , FullForTesting , FullForTestingCensored ,  Demo ,DemoForTesting ,PressDemo }
    public SceneDataSO.LanguagesEnum        defaultLanguage;
    public BuildTypes                                   selectedBuildType = BuildTypes.FullForTesting;
    public string                                           mainMenuSceneName;
    public string                                           loseMenuSceneName;
    public string                                           creditsMenuSceneName;
    public string                                           shadowsSceneName;
    public string                                           firstGameplayScene;
    public string                                           loadGameScene;
    public string                                           gameResultScene;
    public List<BuildSettings>                       buildSettingByType; 
    public GameBuildSettings                         buildSettings;
    public string                                           XboxFirstScene = "XboxUserManagerScene";

    
    /// <summary>
    /// Cache keyed by build type, filled from buildSettingByType on first use; stays null until
    /// GetCorrectSetting runs.
    /// </summary>
    Dictionary<BuildTypes, BuildSettings> _buildSettingsDict = null;
    
    public BuildSettings GetCorrectSetting()
    {
        if (_buildSettingsDict != null && _buildSettingsDict.ContainsKey(selectedBuildType))
        {
            return _buildSettingsDict[selectedBuildType];
        }

        // Checked separately from the lookup above, because the method also reaches this point
        // when the cache exists but lacks the selected type.
        if (_buildSettingsDict == null)
        {
            _buildSettingsDict = new Dictionary<BuildTypes, BuildSettings>();
        }
        
        // When several entries share a build type, the first one in list order is kept and each
        // later one only logs an error.
        foreach (var setting in buildSettingByType)
        {
            if (_buildSettingsDict.ContainsKey(setting.buildType) == false)
            {
                _buildSettingsDict.Add(setting.buildType, setting);
            }
            else
            {
                Debug.LogError(setting.buildType.ToString() + " Repeated setting using firt");
            }
        }
        
        // Throws KeyNotFoundException if no entry in buildSettingByType has the selected build
        // type.
        return _buildSettingsDict[selectedBuildType];
    }

    /// <summary>
    /// This and the properties below re-run the lookup on each read and share its failure on a
    /// missing build type.
    /// </summary>
    public bool EnabledAllDoorsOpen => GetCorrectSetting().testingSettings.allDoorsOpened;

    public bool DisabledShadowKill => GetCorrectSetting().testingSettings.disabledShadowKills;
    
    public bool IsDemoVersion => GetCorrectSetting().isDemoVersion;

    public bool IsPressDemoVersion => GetCorrectSetting().isPressDemoVersion;
    
    public bool EnabledDebugUI => GetCorrectSetting().testingSettings.enabledShowDebugUI;
    
    public bool EnabledReportPanel=> GetCorrectSetting().testingSettings.enabledReportPanel;
    
    public bool EnabledCameraCompanion =>GetCorrectSetting().testingSettings.enabledCameraCompanion;
    
    public bool EnabledDebugOptions =>GetCorrectSetting().testingSettings.enabledDebugOptions;

    public string BuildPackageName => GetCorrectSetting().buildPackageName;
    public bool IsCensorshipEnabled => GetCorrectSetting().isCensored;

}
