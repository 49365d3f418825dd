/*
 * Plays ambient sound from this GameObject's position in one of four modes chosen in the
 * inspector. SINGLE, MULTIPLE and RANDOM each play once, then start a LeanTween on a dummy value
 * whose length is drawn from timeRange. The tween's completion calls the same method again, which
 * makes a timed repeat loop. LOOP instead starts one looping monolithic sound keyed by
 * MonolithicIDToAssign. StopSFX ends the timed loops: it sets stopPlaying, which each tick checks
 * before it plays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;

public class PlayAmbientSFX : BaseSceneSFX {
	
	public enum PlayModeType {
		SINGLE,
		MULTIPLE,
		RANDOM,
		LOOP
	}

	public PlayModeType mode;
	/// <summary>
	/// These Odin attributes only change what the inspector shows for each mode; they have no
	/// effect at runtime.
	/// </summary>
	[ShowIf("@mode == PlayModeType.SINGLE || mode == PlayModeType.LOOP", Animate = true)]
	[ValueDropdown("GetSFXList")]
	public string sfxID;
	[ShowIf("@mode == PlayModeType.MULTIPLE || mode == PlayModeType.RANDOM", Animate = true)]
	[ValueDropdown("GetSFXList", IsUniqueList = true)]
	public List<string> multipleSfxIDS;
	public float volumeMultiplier = 1f;
	[HideIf("@mode == PlayModeType.LOOP", Animate = true)]
	[MinMaxSlider(0, 30)]
	public Vector2 timeRange;

	[ShowIf("@mode == PlayModeType.LOOP", Animate = true)]
	public string MonolithicIDToAssign;
	/// <summary>
	/// Nothing here resets this flag, so after StopSFX a RestartSFX call reaches the timed methods,
	/// and they return at once.
	/// </summary>
	bool stopPlaying;

	GameObject m_ownGO;
	void Awake()
	{
		m_ownGO = this.gameObject;
	}

    void OnDestroy()
    {
        m_ownGO = null;
        if(multipleSfxIDS != null)
            multipleSfxIDS.Clear();
        multipleSfxIDS = null;
        sfxID = null;
        MonolithicIDToAssign = null;
    }

    public override void InitSound() {
		if (mode == PlayModeType.SINGLE) {
			if (string.IsNullOrEmpty (sfxID)) {
				// The error is only logged; PlayRandomSFXSingle still runs with the empty ID.
				Debug.LogError ("PlayAmbientSFX: SFX ID Null!!");
			}
			PlayRandomSFXSingle ();
		}
		if (mode == PlayModeType.LOOP) {
			if (string.IsNullOrEmpty (sfxID)) {
				Debug.LogError ("PlayAmbientSFX: SFX ID Null!!");
			}
			PlaySFXLoop ();

		}

		if (mode == PlayModeType.MULTIPLE) {

			if (multipleSfxIDS.Count == 0) {
				Debug.LogError ("PlayAmbientSFX: Lista de SFX vacia!!");
			}
			PlayRandomSFXMultiple ();
		}

		if (mode == PlayModeType.RANDOM) {
			
			if (multipleSfxIDS.Count == 0) {
				Debug.LogError ("PlayAmbientSFX: Lista de SFX vacia!!");
			}

			PlayRandomSFXList ();
		}
	}

	void PlaySFXLoop() {
		if (string.IsNullOrEmpty (MonolithicIDToAssign)) {
			// Falls back to this object's instance ID as a string, so each object without an
			// assigned ID gets its own monolithic key.
			MonolithicIDToAssign = gameObject.GetInstanceID ().ToString ();
		}
		if (this == null)
			return;
		if (gameObject == null)
			return;
		// Looping is requested, and fresh random values in 0.97–1.02 and 0–5 are drawn for the
		// sixth and last arguments on each call.
		SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation (MonolithicIDToAssign, sfxID, m_ownGO, volumeMultiplier, true, UnityEngine.Random.Range (0.97f, 1.02f), null, false, UnityEngine.Random.Range (0f, 5f));
	}


	void PlayRandomSFXMultiple() {
		if (stopPlaying)
			return;
		
		// The delay is drawn before playing; for example, timeRange (2, 8) schedules the next tick
		// between 2 and 8 seconds later.
		float nextTime = UnityEngine.Random.Range (timeRange.x, timeRange.y);
		// Unity's overloaded == treats a destroyed component as null, so a tick that fires after
		// destruction stops here.
		if (this == null)
			return;
		if (gameObject == null)
			return;

		// Every ID in the list plays at the same moment on each tick.
		foreach(string sfx in multipleSfxIDS) {
			SFXManagerProxy.Instance.PlaySFXWithLocation (sfx, m_ownGO, volumeMultiplier, false, 1, null);
		}

		// The tweened value is discarded; the tween serves only as a timer tied to m_ownGO.
		LeanTween.value (m_ownGO, 0f, 1f, nextTime).setOnComplete (() => {
			PlayRandomSFXMultiple();
		});

	}

	[ContextMenu("Init Single")]
	void PlayRandomSFXSingle() {
		if (stopPlaying)
			return;
		
		float nextTime = UnityEngine.Random.Range (timeRange.x, timeRange.y);
		if (this == null)
			return;
		if (gameObject == null)
			return;

		SFXManagerProxy.Instance.PlaySFXWithLocation (sfxID, m_ownGO, volumeMultiplier, false, 1, null);

		LeanTween.value (m_ownGO, 0f, 1f, nextTime).setOnComplete (() => {
			PlayRandomSFXSingle();
		});
	}

	void PlayRandomSFXList() {
		if (stopPlaying)
			return;

		float nextTime = UnityEngine.Random.Range (timeRange.x, timeRange.y);
		if (this == null)
			return;
		if (gameObject == null)
			return;

		// The integer Random.Range excludes its upper bound, so with three IDs the index is 0, 1
		// or 2.
		SFXManagerProxy.Instance.PlaySFXWithLocation (multipleSfxIDS[UnityEngine.Random.Range(0, multipleSfxIDS.Count)], m_ownGO, volumeMultiplier, false, 1, null);

        LeanTween.value (m_ownGO, 0f, 1f, nextTime).setOnComplete (() => {
			if (!ReferenceEquals(this, null))
				PlayRandomSFXList();
		});
	}

	void StopSFX() {
		stopPlaying = true;
	}

	void RestartSFX() {
		InitSound ();
	}

	void Update() {

	}

	/// <summary>
	/// The dropdown source yields a single null entry.
	/// </summary>
	IEnumerable GetSFXList() {
		yield return null;
	}
		
}
