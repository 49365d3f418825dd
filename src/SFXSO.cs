/*
 * A sound-effect asset, plus a generic serializable key and value pair.
 */
using UnityEngine;

public class SFXSO : ScriptableObject
{
    [SerializeField]
    public SceneDataSO.SoundEffect sfx;
}

[System.Serializable]
public class KeyPair<T, K>
{
    public T key;
    public K value;
}
