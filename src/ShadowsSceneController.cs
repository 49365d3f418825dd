/*
 * On load, stops any looping music and opens the curtain. After `time` seconds it unlocks the
 * death trophy, closes the curtain and then loads MenuLose asynchronously.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ShadowsSceneController : MonoBehaviour
{
    void Start()
    {

        FindObjectOfType<MusicLooper>()?.FinishMusic();
        LoadingCurtainsManager.ContinueCurtain();
        LeanTween.value(this.gameObject, 0f, 1f, time).setOnComplete(GoToMenuLose);
        


    }

    public float time=4;
    public void GoToMenuLose()
    {
        // A failed trophy unlock is only logged, so the scene change still happens.
        try
        {
            TrophyManager.GetInstanceManager().UnlockTrophy(TrophiesSO.TrophyDefinition.DEATH_TROPHY);
        }
        catch (System.Exception)
        {
            Debug.LogError("Error on set death trophy");
        }

        // FinishCurtain runs only once the curtain has closed. That is when the next scene is
        // requested.
        LoadingCurtainsManager.StartCurtain(FinishCurtain);
    }
    void FinishCurtain()
    {
        var scene= SceneManager.LoadSceneAsync("MenuLose");
        LoadingCurtainsManager.ContinueCurtain();

    }
}
