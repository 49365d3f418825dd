/*
 * Fills the results screen from the user data. Each statistic is shown with a "+" appended when it
 * meets its threshold. The ending picks the background sprite, the localized text id and its own
 * stars. The ranking line shows the total count of "+" marks.
 */
using System;
using Sirenix.OdinInspector;
using TMPro;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.Video;
using Object = System.Object;

public class GameResultsController : MonoBehaviour
{
    public TMP_Text totalTime;
    public TMP_Text saves;
    public TMP_Text deafeatedEnemies;
    public TMP_Text healKitFound;
    public TMP_Text textDistance;
    public TMP_Text textDamage;
    public TMP_Text textMainBooks;

    public int totalMedicalKit = 0;

    public MultilanguageUIAutotext endingText;
    public TMP_Text textRanking;
    public UserDataManager userDataManager;

    public Image EndingCanvasImage;
    public Sprite BackgroundEndingGood;
    public Sprite BackgroundEndingBad;
    public Sprite BackgroundEndingNormal;

    public int endings = 3;

    private void Start()
    {
    }

    public void SetGameResults()
    {
        Debug.Log("set game results");
        var resultsGameplayData = userDataManager.GetActualGameplayData();
        // playedTime is divided by 3600, so it is taken in seconds: under 4 hours (14400 s) earns
        // one star. The star tests read fields of the gameplay data, while the shown numbers come
        // from the manager's getters.
        int starsPlayedTime = (resultsGameplayData.playedTime / 3600f) < 4f ? 1 : 0;

        TimeSpan timespan = TimeSpan.FromSeconds(userDataManager.GetPlayedTime());
        // The "hh" format gives only the hours part of the TimeSpan and drops days, so 25 hours 3
        // minutes shows as 01:03:00.
        totalTime.text = timespan.ToString(@"hh\:mm\:ss") + PrintStars(starsPlayedTime, true);

        int savesToStars = resultsGameplayData.saveTimes <= 3 ? 1 : 0;
        saves.text = userDataManager.GetSaveCount().ToString() + PrintStars(savesToStars, true);

        int starsEnemiesKilled = resultsGameplayData.enemiesKilled >= 40 ? 1 : 0;
        deafeatedEnemies.text = userDataManager.GetEnemiesKilled().ToString() + PrintStars(starsEnemiesKilled, true);

        int starMedKits = resultsGameplayData.medicalKitsFounded >= 5 ? 1 : 0;
        healKitFound.text = userDataManager.GetMedicalKitsFounded().ToString() + PrintStars(starMedKits, true);

        // A distance under 10 000 earns a star; for example, 9876.54 shows as "9876.5 m +".
        int starsDistance = userDataManager.GetUserData_RunDistance() < 10 * 1000 ? 1 : 0;
        textDistance.text = userDataManager.GetUserData_RunDistance().ToString("F1") + " m" +
                            PrintStars(starsDistance, true);

        int starsDmg = userDataManager.GetUserData_DamageReceived() < 500 ? 1 : 0;
        textDamage.text = userDataManager.GetUserData_DamageReceived().ToString() + PrintStars(starsDmg, true);

        int starsDiaries = (userDataManager.GetUserData_CompletedMainDiaries() >= 4 ? 1 : 0);
        textMainBooks.text = userDataManager.GetUserData_CompletedMainDiaries().ToString() + PrintStars(starsDiaries, true);


        // Normal and good endings are worth two stars and ending 0 (bad) is worth one. Any value
        // other than 0 or 1 is shown as the normal ending.
        int starsEnding = 2;
        int currentEnding = userDataManager.GetEnding();
        endingText.id = "Results_NormalEnding";

        EndingCanvasImage.sprite = BackgroundEndingNormal;
        if (currentEnding == 0)
        {
            EndingCanvasImage.sprite = BackgroundEndingBad;
            endingText.id = "Results_BadEnding";
            starsEnding = 1;
        }
        else if (currentEnding == 1)
        {
            EndingCanvasImage.sprite = BackgroundEndingGood;
            endingText.id = "Results_GoodEnding";
        }

        endingText.SetupText();
        endingText.AddOnEnd(PrintStars(starsEnding, true));
        // Seven statistic stars plus one or two ending stars give a ranking of 1 to 9 "+" marks,
        // because the ending always adds at least one.
        int rankingStars = starsPlayedTime +
                           savesToStars +
                           starsEnemiesKilled +
                           starMedKits +
                           starsDistance +
                           starsDmg +
                           starsDiaries +
                           starsEnding;
        
        SetRanking(rankingStars);
        
    }

    private void SetRanking(int rankingStars)
    {
        textRanking.text = PrintStars(rankingStars, false);
    }

    /// <summary>
    /// Builds count "+" characters, prefixed by a space only when count is positive and initSpace
    /// is set. Zero or negative counts give an empty string; PrintStars(2, true) returns " ++".
    /// </summary>
    private string PrintStars(int count, bool initSpace = false)
    {
        string t = "";
        for (int i = 0; i < count; i++)
        {
            t += "+";
        }

        if (count > 0 & initSpace)
        {
            t = " " + t;
        }

        return t;
    }
}
