/*
 * Brightness settings panel built on the sliding menu panel. On entry it loads the saved gamma
 * into the bar. It then uses the saved brightnessShown flag to choose between a first-time
 * Continue button and a normal Back button, and routes Cancel to the matching exit. Left and right
 * presses step the gamma through QualitySettingsManager and mirror the result on the bar. Both
 * exits restore the menu blur camera profile, destroy the brightness camera and raise an event for
 * the owner.
 */
using System.Collections.Generic;
using UnityEngine;

public class BrightnessMenuPanelController : BaseMenuPanelController
{
    public ItemOptionMenuButtonBehaviour backButton;
    public ItemOptionMenuButtonBehaviour continueButton;

    public OptionMenuButtonController buttonBrightness;

    private OptionMenuButtonBaseBehaviour _brightnessBehaviour;

    List<INavItem> navItems = new List<INavItem>();

    Tonemap _tonemap;

    public bool isFirst;

    public System.Action OnExitPanel;
    public System.Action OnFirstExitPanel;

    public override void OnDestroy()
    {
        base.OnDestroy();
        OnFirstExitPanel = null;
        OnExitPanel = null;
        _tonemap = null;
        navItems?.Clear();
        navItems = null;
        _brightnessBehaviour = null;
        buttonBrightness = null;
        continueButton = null;
        backButton = null;
    }


    public override void InitialSetup()
    {
        base.InitialSetup();

        // The option wraps the brightness selector so presses reach OnBrightnessPress and base
        // opening refreshes it.
        _brightnessBehaviour = new OptionMenuButtonBaseBehaviour(buttonBrightness, OnBrightnessPress);
        m_options.Add(_brightnessBehaviour);

        // The navigation ring is the brightness selector and Continue; the Back button is not part
        // of it.
        navItems.Add(buttonBrightness.GetNavItem());

        navItems.Add(continueButton.navButton);

        SetNavItems(navItems);

        backButton.AddPressCallback((string button) => GoBackToMenu());
        continueButton.AddPressCallback((string button) => BrightnessReadyFirstTime());
    }

    public void Update()
    {
    }

    protected override void OnEnter()
    {
        base.OnEnter();

        GameplayCameraManager.ChangeCameraProfile(GameplayCameraManager.CameraEffects.NormalGameplay);

        SettingsData settingsData = PersistentData.GetSettingsData();


        BrightnessBarBehaviour.SetArrowPositionStatic(GetPercentage(settingsData.currentGamma));
        BrightnessBarBehaviour.SetBrightnessValue(settingsData.currentGamma);

        // When brightnessShown is true this is the first-time flow: Continue is shown and Cancel
        // also completes it.
        isFirst = settingsData.brightnessShown;

        continueButton.gameObject.SetActive(isFirst);
        backButton.gameObject.SetActive(!isFirst);

        bool canShowTestingFeatures = false;
        // If the scene singleton is unavailable the access throws; the error is logged and testing
        // features stay off.
        try
        {
            canShowTestingFeatures = SingletonGameplaySceneManager.Instance.CanShowTestingFeatures();
        }
        catch (System.Exception)
        {
            Debug.LogError("Singleton menu manager has to be ready at this point");
        }
        Debug.Log(canShowTestingFeatures);
        if (canShowTestingFeatures)
        {
            BrightnessBarBehaviour.TurnDebug();
        }

        if (isFirst)
        {
            OnUser_PressedBackOnPanel = BrightnessReadyFirstTime;
        } else
        {
            OnUser_PressedBackOnPanel = GoBackToMenu;
        }

    }
    public override INavItem GetMainNavItem()
    {
        return buttonBrightness.GetNavItem();
    }

    private void OnBrightnessPress(int pos)
    {
        if (pos == 0)
        {
            return;
        }
        // The sign is inverted: a minus press (pos below zero) passes +5 and a plus press passes
        // -5 to IterateGamma. A centre press (0) does nothing.
        Vector2 percentageAmount = pos < 0 ? new Vector2(5f, 0f) : new Vector2(-5f, 0f);

        float currAmount = QualitySettingsManager.instance.IterateGamma(percentageAmount, false);
        BrightnessBarBehaviour.SetArrowPositionStatic(GetPercentage(currAmount));
        BrightnessBarBehaviour.SetBrightnessValue(currAmount);
    }


    /// <summary>
    /// Maps maxGamma to 0 and minGamma to 100, so the bar grows as gamma drops. A gamma halfway
    /// between the two gives 50, and the result is rounded to the nearest integer.
    /// </summary>
    private int GetPercentage(float input)
    {
        return (int)System.Math.Round((double)((input - QualitySettingsManager.maxGamma) * 100f) / (QualitySettingsManager.minGamma - QualitySettingsManager.maxGamma));
    }

    private void GoBackToMenu()
    {
        GameplayCameraManager.ChangeCameraProfile(GameplayCameraManager.CameraEffects.MenuBlur);
        BrightnessBarBehaviour.DestroyCamera();
        OnExitPanel?.Invoke();
    }

    private void BrightnessReadyFirstTime()
    {
        new SettingsData().brightnessShown = false;
        // Clearing the persisted flag makes later entries use the normal Back flow.
        PersistentData.GetSettingsData().brightnessShown = false;
        GameplayCameraManager.ChangeCameraProfile(GameplayCameraManager.CameraEffects.MenuBlur);
        BrightnessBarBehaviour.DestroyCamera();
        OnFirstExitPanel?.Invoke();
    }
}
