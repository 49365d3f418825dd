/*
 * Drives controller vibration through Rewired for gameplay events. Each event method picks preset
 * intensity and duration fields. Some of them first wait 0.1 or 0.3 seconds, using a LeanTween
 * value tween as a timer. All of them end in the four-argument SetVibration. That method does
 * nothing unless the data manager and player resolve through m_managerRefs and the user's rumble
 * setting is on.
 */
using System;
using UnityEngine;
using Rewired;

public class RumbleManager : TormentedManager
{

    public static RumbleManager Instance;

    public UserDataManager dataManager
    {
        get
        {
            return m_managerRefs.userDataManager;
        }
    }

    /// <summary>
    /// The intensities are passed to Rewired as motor levels and the durations as seconds.
    /// </summary>
    public float oneHandIntensity=.5f;
    public float twoHandIntensity =.75f;
    public float stunIntensity = 1;

    public float oneHandDuration = .1f;
    public float twoHandDuration = .5f;
    public float stunDuration = .3f;

    /// <summary>
    /// Yields null instead of throwing while the refs or input manager are missing, so SetVibration
    /// can return quietly.
    /// </summary>
    private Rewired.Player player
    {
        get
        {
            try
            {
                return m_managerRefs.inputManager.player;
            }
            catch (Exception)
            {
                
                return null;
            }
            
        }
    }

    private void Start()
    {
        Instance = this;
    }

    /// <summary>
    /// Assigns m_managerRefs, which both the dataManager and player properties read.
    /// </summary>
    public void SetupManager(ManagerRefs m_gameplayManagerRefs)
    {
        m_managerRefs = m_gameplayManagerRefs;
    }

    public override void InitialSetup(ManagerRefs managerRefs, System.Action<bool> onManagerReady)
    {
        base.InitialSetup(managerRefs, onManagerReady);
      
        onManagerReady?.Invoke(true);

    }

    /// <summary>
    /// The left values go to motor 0 and the right values to motor 1. A joystick with one motor
    /// gets only the left values. Every vibration-capable joystick of the player is driven.
    /// </summary>
    public void SetVibration(float intensityL, float intensityR, float timeL, float timeR)
    {
        if (dataManager == null || player == null)
            return;


        if(!dataManager.GetRumble())
            return;
		
 
        foreach (var joystick in player.controllers.Joysticks)
        {

            
            if (joystick.supportsVibration)
            {
                if (joystick.vibrationMotorCount > 0)
                {
                    joystick.SetVibration(0, intensityL, timeL);
                }

                if (joystick.vibrationMotorCount > 1)
                {
                    joystick.SetVibration(1, intensityR, timeR);
                }



            }

        }


    }

    public void PS5Vibration(int intensity, float time)
    {
    }

    private void StopPS5Vibration()
    {
    }

    public void SetVibration(float intensity, float time)
    {
        // Sends the same intensity and time to both motors.
        SetVibration(intensity, intensity, time, time);
    }

    public void RumbleShootOneHand()
    {
        

        SetVibration(oneHandIntensity, oneHandDuration);
    }

    public void RumbleShootTwoHands()
    {


        // The 0-to-1 tween exists only for its 0.1 s delay; its completion fires the rumble.
        LeanTween.value(gameObject, 0, 1, 0.1f).setOnComplete(() =>
        {
            SetVibration(twoHandIntensity, twoHandDuration);

        }
        );
    }

    public void RumbleStunShoot()
    {

        LeanTween.value(gameObject, 0, 1, 0.3f).setOnComplete(() =>
        {
            SetVibration(stunIntensity, stunDuration);

        }
        );
    }

    public void RumbleCarolineReceiveHit()
    {
        // Reuses the two-hand strength and duration after a 0.3 s delay.
        LeanTween.value(gameObject, 0, 1, 0.3f).setOnComplete(() =>
        {
            SetVibration(twoHandIntensity, twoHandDuration);
        }
        );
    }
    public void RumbleGeneric(float intensity, float duration)
    {
        SetVibration(intensity, duration);
    }
}
