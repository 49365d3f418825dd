using System.Collections.Generic;
using UnityEngine;
using static SceneDataSO;

// The end scenes' part of the data: their build names in the settings, the results' ending texts,
// and the chapel (the last room): its scene, name, music, phantasm chance, entry video, window
// cinematic and its choir, the lectern's text and the puzzles.
public static partial class GameData
{
    static partial void AddEndScenes(SceneDataSO db)
    {
        GameSettingsSO settings = db.gameSettings;
        settings.loseMenuSceneName = Scenes.LoseMenu;
        settings.shadowsSceneName = Scenes.Shadows;
        settings.creditsMenuSceneName = Scenes.Credits;
        settings.gameResultScene = Scenes.Results;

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

        // The chapel's entry video: shown on the first entry only, skippable.
        db.cinematicVideos.videosByScene.Add(new SceneVideos
        {
            SceneID = Rooms.ChapelId,
            VideoList = new[]
            {
                new SceneVideo { VideoID = Rooms.ChapelVideo, VideoUrl = EngineHost.CreateVideoClip("Video_ChapelEntry", 3.0), isEntrySceneVideo = true, isSkippable = true },
            },
        });
        // The window's cinematic, started by the window's puzzle (not an entry cinematic).
        db.cinematicDefinition.cinematics.Add(new CinematicsByScene
        {
            SceneID = Rooms.ChapelId,
            CinematicsList = new[] { Rooms.Serialized(new CinematicGlobalnfo { CinematicInSceneID = Rooms.ChapelCinematic }) },
        });
        db.generalSoundEffects.effectDict[Rooms.ChapelCinematicSound] = Rooms.Serialized(new SoundEffect { sfxID = Rooms.ChapelCinematicSound, sfxClip = Build.Clip(Rooms.ChapelCinematicSound, 20f), volume = 1f, pitch = 1f, category = SFXCategory.DEFAULT });
        db.globalComments.commentaries[Rooms.ChapelLecternText] = Commentary(Rooms.ChapelLecternText,
            "A prayer book lies open on the lectern.",
            "Un libro de oraciones yace abierto sobre el atril.");
    }
}
