/*
 * Keeps one GameDB object alive across scene loads and hands out its SceneDataSO through GetDB,
 * which returns null when there is no instance or no data assigned.
 */
using UnityEngine;

public class GameDB : MonoBehaviour
{
    public static GameDB instance;
    public SceneDataSO db;

    public void Awake()
    {
        // The first instance persists; any later one is destroyed at once, so the static reference
        // keeps pointing at the first.
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else 
        {
            DestroyImmediate(gameObject);
        }
    }

    public static SceneDataSO GetDB()
    {
        if (instance != null && instance.db != null)
            return instance.db;

        else return null;
    }
}
