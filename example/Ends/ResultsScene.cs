/*
 * Builds the results scene. A single UserDataManager is shared by the text manager, the results
 * controller and the scene manager. The controller gets one value text per statistic, an autotext
 * for the ending, the ending background image and three ending sprites. The scene manager then
 * receives the Continue and Main Menu options and that controller.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

// "GameResults": time, saves, kills, kits, distance, damage, diaries, ending and ranking, then the main menu.
public static class ResultsScene
{
    public static void Build()
    {
        var data = GameData.Get();
        var userData = Add<UserDataManager>("UserDataManager");
        var texts = Add<MultilanguageUIManager>("MultilanguageUIManager");
        texts.AllScenesData = data;
        texts.dataManager = userData;

        var canvas = EndParts.Canvas("ResultsCanvas");
        var results = Add<GameResultsController>("GameResultsController", canvas);
        results.userDataManager = userData;
        results.totalTime = Row("Time", canvas);
        results.saves = Row("Saves", canvas);
        results.deafeatedEnemies = Row("Enemies", canvas);
        results.healKitFound = Row("MedicalKits", canvas);
        results.textDistance = Row("Distance", canvas);
        results.textDamage = Row("Damage", canvas);
        results.textMainBooks = Row("Diaries", canvas);
        results.endingText = Add<MultilanguageUIAutotext>("Ending", canvas);
        // The autotext gets a TextMeshProUGUI on its own object, whereas each row's value text
        // sits on a child object.
        results.endingText.tmpText = results.endingText.gameObject.AddComponent<TextMeshProUGUI>();
        results.textRanking = Row("Ranking", canvas);
        results.EndingCanvasImage = Add<Image>("EndingBackground", canvas);
        results.BackgroundEndingGood = Sprite("Results_GoodEnding");
        results.BackgroundEndingBad = Sprite("Results_BadEnding");
        results.BackgroundEndingNormal = Sprite("Results_NormalEnding");

        var manager = Add<GameResultSceneManager>("GameResultSceneManager");
        manager.continuePlaying = EndParts.OptionButton("ContinueButton", "Continue", canvas, 0);
        manager.exitToMainMenu = EndParts.OptionButton("ExitButton", "Main Menu", canvas, -150);
        manager.userDataManager = userData;
        manager.gameData = data;
        manager.resultsController = results;
    }

    // A results row: its caption, and the value text the game writes.
    static TextMeshProUGUI Row(string name, Transform canvas)
    {
        // Each row is an empty object with two texts. Only the value text is returned and wired;
        // the caption just shows the row's name.
        var row = Go(name, canvas).transform;
        BootUi.Text("Caption", row, name);
        return BootUi.Text("Value", row);
    }
}
