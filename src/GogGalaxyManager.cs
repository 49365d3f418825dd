using UnityEngine;

/// <summary>
/// Persistent holder of the GOG Galaxy connection. GOGTrophyManager adds itself to this object, so
/// one must be placed in the first scene; the first instance survives scene loads and any later
/// copy destroys itself.
/// </summary>
public class GogGalaxyManager : MonoBehaviour
{
    public static GogGalaxyManager Instance;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }
}
