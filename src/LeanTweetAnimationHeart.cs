/*
 * Drives a repeating heartbeat on this object with LeanTween. Each cycle waits one beat period,
 * runs a sound-and-vibration check, then shrinks and restores the object's scale. When that scale
 * tween completes, the cycle restarts itself. The double-beat rumble plays only when
 * heartBeatAllowed is set and BPM is at least 160.
 */
using UnityEngine;
using UnityEngine.UI;

public class LeanTweetAnimationHeart : MonoBehaviour
{
    public Image heart;
    public bool heartBeatAllowed = false;
    private float pauseBetweenRumbles = 0.2f;
    private float rumbleDuration = 0.06f;
    public float BPM=120;
    private void Awake()
    {
        heart = GetComponent<Image>();
        Heartbeat();
    }
    //double beat
    private void Heartbeat()
    {
        // The beat period is 60 / BPM seconds, with BPM floored at 20 so the period is at most 3
        // s. For example, BPM 120 gives a 0.5 s period and a 0.0625 s scale step.
        float testDuration = 60f/Mathf.Max(BPM,20);
        float duration = testDuration / 8;// For a shorter duration, adjust as needed
        Vector3 targetScale = new Vector3(0.8f, 0.8f, 0.8f); // Slightly smaller

        LeanTween.value(gameObject,0,1,testDuration).setOnComplete(()=>
        {
            RumbleTest();
        });
        LeanTween.scale(gameObject, targetScale, duration)
            .setLoopPingPong(2)
            .setEaseInCubic()
            .setDelay(testDuration)
            .setOnComplete(() =>
            {
                Heartbeat();
            });
    }
    private void RumbleTest()
    {
        // Unity makes a destroyed component compare equal to null, so a tween callback that fires
        // after destruction stops here.
        if (this == null) return;
        if (gameObject.activeInHierarchy&&heartBeatAllowed&&BPM>=160)
        {
            RumbleOnce(true);
            LeanTween.value(gameObject,from:0,to:1,time: pauseBetweenRumbles).setOnComplete(()=>RumbleOnce(false));
        }
    }
    private void RumbleOnce(bool beat)
    {
        if (beat)
        {
            SFXManagerProxy.Instance.PlaySFX("heart_high");
        }
        else
        {
            SFXManagerProxy.Instance.PlaySFX("heart_low");
        }
        // Vibration strength scales with tempo: BPM 160 gives 1, and BPM 200 gives 1.25.
        float intensity = BPM / 160;
        RumbleManager.Instance?.SetVibration(intensity, time: rumbleDuration);
    }

    public void AllowHeartBeat(bool value)
    {
        heartBeatAllowed = value;
    }
}
