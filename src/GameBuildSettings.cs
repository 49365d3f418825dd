/*
 * Serializable container of build metadata: a build name, a general version, a default output
 * location, utility scene names and one version string per target platform.
 */
using System;
using UnityEngine;
using UnityEngine.Serialization;

[Serializable]
public class GameBuildSettings
{
    public string buildName;
    public string buildVersion;
    /// <summary>
    /// Keeps values serialized under the old name buildLocation loading into this field.
    /// </summary>
    [FormerlySerializedAs("buildLocation")]
    public string buildDefaultLocation;
    public string[] utilityScenesBuildName;
    public string buildVersionPCSteam;
    public string buildVersionPCGog;
    public string buildVersionPS5;
    public string buildVersionPS4;
    public string buildVersionSwitch;
    public string buildVersionXboxOne;
    public string buildVersionXboxScarlett;

    public string ReturnFullBuildVersion()
    {
        // Example: "1.2" and "0.9" give "1.2 - 0.9".
        return $"{buildVersionPCGog} - {buildVersion}";
    }
}
