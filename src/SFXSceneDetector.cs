/*
 * Keeps one persistent instance and a static table that maps each scene name to a list of SFX ids.
 * Start keeps the first instance and calls DeserializeFile. The insert, save and quit methods have
 * no code in their bodies.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class SFXSceneDetector : MonoBehaviour {
    public static SFXSceneDetector instance;
    [Serializable]
    public class SFXbySceneDict : SerializableDictionary<string, List<string>> { }
    /// <summary>
    /// Static, so the same table is shared by every instance and survives scene loads.
    /// </summary>
    public static SFXbySceneDict references = new SFXbySceneDict();

    // Start is called before the first frame update
    void Start() {
        // The first instance is kept. Any later one destroys only this component, not its
        // GameObject.
        if (instance == null) {
            instance = this;
        }
        else {
            Destroy(this);
        }
        DontDestroyOnLoad(this);
        DeserializeFile();
    }
    public void InsertSFX(string scene, string sfxID) {
    }
    public void SerializeToFile() {
    }

    public void DeserializeFile() {
    }

    private void OnApplicationQuit() {
    }
}
