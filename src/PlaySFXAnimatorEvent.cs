/*
 * Receives Unity animation events by method name with a string argument and forwards them to
 * SFXManagerProxy as positional or non-positional sounds. Most monolithic calls use the key
 * "AnimatorSFX:" plus this GameObject's instance ID, so all of them share one key per object.
 * Several methods pack more data into the event string, using "," or "|" as separators. StartBars
 * and EndBars toggle the cinematic black bars through LoadingCurtainsManager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlaySFXAnimatorEvent : MonoBehaviour {

	public GameObject location;

    public List<string> blockedEvents;

    private void PlayNoPositionalSFX(string id) {
        SFXManagerProxy.Instance.PlayMonolithicSFX("AnimatorSFX:" + this.gameObject.GetInstanceID().ToString(), id, 1f, false, 1f, GlobalSFXManager.SoundChannels.Default, false);
    }

	private void PlayNormalNoPositionalSFX(string id) {
		SFXManagerProxy.Instance.PlaySFX(id, 1f);
	}

    /// <summary>
    /// Only this method checks blockedEvents; the other play methods ignore the list.
    /// </summary>
    private void PlaySFX(string id) {
        // Bloqueados
        if (blockedEvents != null && blockedEvents.Contains(id))
            return;

        // This call differs from PlaySFXNoCancel only in its eighth argument, which is true here
        // and false there.
        SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("AnimatorSFX:" + this.gameObject.GetInstanceID().ToString(), id, location, 1f, false, 1f, null, true, 0f);
    }

	private void PlaySFXDoubleSpeed(string id) {
		// The sixth argument is 2 here where the other calls pass 1.
		SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("AnimatorSFX:"+this.gameObject.GetInstanceID().ToString(),id, location, 1, false, 2, null, true, 0f);
	}

	private void PlayNormalSFX(string id) {
		SFXManagerProxy.Instance.PlaySFXWithLocation(id, location, 1, false, 1, null);
	}

	private void PlayMultipleSFX(string ids) {
        // Splits on commas without trimming; "a,b" plays "a" and "b", and "a, b" plays " b" with
        // its leading space.
        string [] idSplitted = ids.Split(',');
        foreach (var sfxID in idSplitted) {
            SFXManagerProxy.Instance.PlaySFXWithLocation(sfxID, location, 1, false, 1, null);
        }

      
    }

    public void PlaySFXNoCancel(string id)
    {
        SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("AnimatorSFX:" + this.gameObject.GetInstanceID().ToString(), id, location, 1f, false, 1f, null, false, 0f);
    }

	// esta para sonidos que se llaman por animacion.
	public void PlaySFXRanrdom(string sounds) {

		// For example, "s1|s2|s3" gives three entries, and the integer Range(0, 3) picks index 0,
		// 1 or 2.
		string [] idSplitted = sounds.Split('|');

		string sound = idSplitted [UnityEngine.Random.Range (0, idSplitted.Length)];
		SFXManagerProxy.Instance.PlaySFXWithLocation(sound, location, 1, false, 1, null);
	}

    public void PlaySFXRandomPitch(string id) {
		if (SFXManagerProxy.Instance == null) {
			Debug.LogError ("SfxManagerProxy PlaySFXRandomPitch no instance");
			return;
		}
        // The sixth argument is a random value from 0.9 to 1 on each call.
        SFXManagerProxy.Instance.PlaySFXWithLocation(id, location, 1, false, UnityEngine.Random.Range(0.9f, 1f), null);
    }

    private void PlaySFXWithProbability(string sounds) {

        // Expects "id|percent". A string without "|" makes the [1] index throw, and float.Parse
        // uses the current culture's decimal separator.
        string sound = sounds.Split('|')[0];
        float probability = float.Parse(sounds.Split('|')[1]);

        // Range(0, 100) returns 0 to 99, so "door|25" plays when the roll is 0–24, which is 25
        // outcomes in 100.
        if (UnityEngine.Random.Range(0, 100) < probability)
            SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("AnimatorSFX:" + this.gameObject.GetInstanceID().ToString(), sound, location, 1f, false, 1f, null, true, 0f);

    }

    private void StopMonolithicSFX(string id) {
        // The ID is passed unchanged, unlike the play methods here, which build a prefixed key.
        SFXManagerProxy.Instance.StopMonolithicSFX(id);
    }

    public void PlayCinematicSFX(string id) {
        // Uses the fixed key "CinematicSFX", which all instances share.
        SFXManagerProxy.Instance.PlayMonolithicSFX("CinematicSFX", id, 1, false, 1, GlobalSFXManager.SoundChannels.Default, false);
	}

	public void StartBars() {
		LoadingCurtainsManager.SetCinematicBlackBars (true);

	}

	public void EndBars() {
		LoadingCurtainsManager.SetCinematicBlackBars (false);
	}

    public void PlaySFXLoop(string id) {
        SFXManagerProxy.Instance.PlayMonolithicSFX("AnimatorSFX:" + this.gameObject.GetInstanceID().ToString(), id, 1, true, 1, GlobalSFXManager.SoundChannels.Default, false);
    }

    public void PlayCinematicMusicLoop(string id)
    {

        // Plays on the Cinematic channel, under a key built from "Cinematic Music:" and this
        // object's instance ID.
        SFXManagerProxy.Instance.PlayMonolithicSFX("Cinematic Music:" + this.gameObject.GetInstanceID().ToString(), id, 1, true, 1, GlobalSFXManager.SoundChannels.Cinematic, false);
        Debug.Log("Music Box!!!");
    }

}
