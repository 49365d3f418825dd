// Stand-in for Steamworks.NET's SteamManager: Steam counts as started while one lives (there is no Steam client to start).
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager s_instance;

    public static bool Initialized
    {
        get { return s_instance != null; }
    }

    private void Awake()
    {
        if (s_instance != null)
        {
            Destroy(gameObject);
            return;
        }
        s_instance = this;
        DontDestroyOnLoad(gameObject);
    }

    private void OnDestroy()
    {
        if (s_instance == this)
        {
            s_instance = null;
        }
    }
}
