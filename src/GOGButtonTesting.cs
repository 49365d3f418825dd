/*
 * Test harness that wires two UI buttons to GOG Galaxy achievements. One unlocks and stores the
 * achievement named in trophyName, and the other resets all stats and achievements.
 */
using Galaxy.Api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GOGButtonTesting : MonoBehaviour
{
    [SerializeField]
    Button ButtonLogro;
    [SerializeField]
    Button ButtonReset;

    public string trophyName;

    string clientID= "YOUR_GOG_CLIENT_ID";
    string clientSecret = "YOUR_GOG_CLIENT_SECRET";
    bool initRequest;

    private void Update()
    {
        // Listeners are attached on the first Update only, guarded by initRequest, so they are not
        // added again every frame.
        if (initRequest) return;
        initRequest = true;
        ButtonLogro.onClick.AddListener(ActivarLogro);
        ButtonReset.onClick.AddListener(ResetLogros);
    }
    private void ResetLogros()
    {
        Debug.Log("Reseteando logros");
        GalaxyInstance.Stats().RequestUserStatsAndAchievements();
        GalaxyInstance.Stats().ResetStatsAndAchievements();
    }
    private void ActivarLogro()
    {
        Debug.Log("ESTOY ACTIVANDO UN LOGRO");
        GalaxyInstance.Stats().RequestUserStatsAndAchievements();
        GalaxyInstance.Stats().SetAchievement(trophyName);
        GalaxyInstance.Stats().StoreStatsAndAchievements();
    }
}
