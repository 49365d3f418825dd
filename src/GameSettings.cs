/*
 * Holds serializable settings: BuildSettings stores the build type, demo, press-demo and
 * censorship flags, the package name and the score-screen switch, and nests a TestingSettings of
 * debug toggles, all defaulting to off.
 */
using System;
using UnityEngine;

[System.Serializable]
public class BuildSettings
{
    public GameSettingsSO.BuildTypes buildType = GameSettingsSO.BuildTypes.Full;
    public bool isDemoVersion = false;
    public bool isPressDemoVersion = false;
    public bool isCensored = false;
    public string buildPackageName = "";
    public bool showScoreScreen = true;

    public TestingSettings testingSettings = new TestingSettings();

}

[System.Serializable]
public class TestingSettings
{
    public bool allDoorsOpened = false;
    public bool enabledCameraCompanion = false;
    public bool enabledReportPanel = false;
    public bool disabledShadowKills = false;
    public bool enabledShowDebugUI = false;
    public bool enabledDebugOptions = false;
}
