/*
 * Crossfades between post-processing profiles on this object. Awake caches the current
 * PostProcessVolume. SetProfile adds a second global volume at weight 0 that carries the new
 * profile. LeanTweenCrossfade then tweens a value v from 0 to 1 over tweenTime, giving the old
 * volume 1 - v and the new one v. When the tween completes, the volume held as current at that
 * moment is destroyed, and the new one becomes current at weight 1.
 */
using System;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;
using Random = UnityEngine.Random;

public class GameplayCameraEffects : MonoBehaviour
{
    public float tweenTime = 0.2f;

    private bool m_setupCorrect = false;

    private PostProcessVolume m_pPVolumeScript;
    private PostProcessProfile m_sceneProfile;

    private GameObject m_ownGO;

    private int currentTweenId;

    private void OnDestroy()
    {
        LeanTween.cancel(m_ownGO);
        m_pPVolumeScript = null;
        m_sceneProfile = null;
        m_ownGO = null;
    }

    private void Awake()
    {
        try
        {
            m_pPVolumeScript = GetComponent<PostProcessVolume>();
            m_sceneProfile = m_pPVolumeScript.profile;
            m_setupCorrect = true;
        }
        catch (Exception)
        {
            // If the object has no PostProcessVolume, reading its profile throws and the flag
            // stays false.
            m_setupCorrect = false;
        }

        m_ownGO = gameObject;
    }

    public void SetProfile(PostProcessProfile profile, bool force = false)
    {
        PostProcessVolume auxPP = gameObject.AddComponent<PostProcessVolume>();

        auxPP.profile = profile;
        auxPP.weight = 0;
        auxPP.isGlobal = true;
        auxPP.priority = 1;

        if (LeanTween.isTweening(currentTweenId))
        {
            // Cancelling with the completion callback finishes the earlier swap first, so the next
            // line fades from the volume that swap promoted rather than from a destroyed one.
            LeanTween.cancel(currentTweenId, true);
        }
        LeanTweenCrossfade(m_pPVolumeScript, auxPP);
    }

    public void LeanTweenCrossfade(PostProcessVolume oldVolume, PostProcessVolume newVolume)
    {
        try
        {
            currentTweenId = LeanTween.value(gameObject, val => { SetVolumes(oldVolume, newVolume, val); }, 0f, 1f,
                tweenTime).setOnComplete(() =>
            {
                Destroy(m_pPVolumeScript);
                m_pPVolumeScript = newVolume;
                m_pPVolumeScript.weight = 1f;
            }).id;
        }
        catch (Exception e)
        {
            Debug.Log("Falla en LeanTweenCrossfade");
        }
    }

    private void SetVolumes(PostProcessVolume oldVolume, PostProcessVolume newVolume,
        float value)
    {
        try
        {
            oldVolume.weight = (1f - value);
            newVolume.weight = value;
        }
        catch (Exception e)
        {
            Debug.Log("Falla en SetVolumes");
        }
    }

    public void SetDefaultProfile(bool force = false)
    {
    }
}
