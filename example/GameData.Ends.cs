using System.Collections.Generic;
using static SceneDataSO;

// The end scenes' part of the data: their build names in the settings, the results' ending texts,
// and the chapel (the last room): its scene, name, music, phantasm chance and ending puzzle.
public static partial class GameData
{
    static partial void AddEndScenes(SceneDataSO db)
    {
        GameSettingsSO settings = db.gameSettings;
        settings.loseMenuSceneName = EndScenes.LoseMenu;
        settings.shadowsSceneName = EndScenes.Shadows;
        settings.creditsMenuSceneName = EndScenes.Credits;
        settings.gameResultScene = EndScenes.Results;

        var texts = db.MultilanguageUITexts.uiTexts;
        texts["Results_BadEnding"] = new Dictionary<LanguagesEnum, string> { { LanguagesEnum.EN, "Bad ending" }, { LanguagesEnum.ES, "Final malo" } };
        texts["Results_NormalEnding"] = new Dictionary<LanguagesEnum, string> { { LanguagesEnum.EN, "Normal ending" }, { LanguagesEnum.ES, "Final normal" } };
        texts["Results_GoodEnding"] = new Dictionary<LanguagesEnum, string> { { LanguagesEnum.EN, "Good ending" }, { LanguagesEnum.ES, "Final bueno" } };

        db.gameScenes.scenes.Add(Rooms.Serialized(new SceneDefinition { Name = Rooms.ChapelId, SceneBuildName = Rooms.ChapelBuild, sceneType = SceneType.Normal, sceneSaveImage = Build.Sprite("Save_Chapel") }));
        foreach (string key in new[] { Rooms.ChapelId, Rooms.ChapelBuild })
        {
            db.MultilangSceneNames.scenes[key] = new MultilangSceneNames.SceneLocalizedName { { LanguagesEnum.EN, "Chapel" }, { LanguagesEnum.ES, "Capilla" } };
        }
        db.sceneMusic.musicList.Add(new SceneMusic
        {
            SceneID = Rooms.ChapelId,
            normalclip = Rooms.Music("Music_Chapel", 40f, 4f, 36f),
            battleclip = Rooms.Music("Music_Battle", 30f, 2f, 28f),
            puzzleclip = Rooms.Music("Music_Puzzle", 30f, 2f, 28f),
            afterAnnaClip = Rooms.Music("Music_AfterAnna", 30f, 2f, 28f),
        });
        db.phantasmData.Add(Rooms.Serialized(new ScenePhantasmData { sceneName = Rooms.ChapelId, probability = 0f }));
        Rooms.AddChapelPuzzle();
    }
}
