/*
 * Builds the credits scene: a credits manager with Continue and Exit options, two ending music
 * sources, and a scroller that holds one text per credit line. The manager is wired to the
 * scroller, and the scroller shares the manager's exit button.
 */
using System.Collections.Generic;
using UnityEngine;
using static Build;

// "MenuCredits": the ending music and the scrolling credits, then on to the results.
public static class CreditsScene
{
    static readonly string[] s_lines =
    {
        "The End",
        "Thank you for playing",
    };

    public static void Build()
    {
        var canvas = EndParts.Canvas("CreditsCanvas");
        var credits = Add<CreditsMenuManager>("CreditsMenuManager");
        credits.continuePlaying = EndParts.OptionButton("ContinueButton", "Continue", canvas, 0);
        credits.exitToMainMenu = EndParts.OptionButton("ExitButton", "Exit", canvas, -150);
        credits.userDataManager = Add<UserDataManager>("UserDataManager");
        credits.gameData = GameData.Get();
        credits.badEndingMusic = Music("BadEndingMusic", "Credits_BadEnding");
        credits.goodEndingMusic = Music("GoodEndingMusic", "Credits_GoodEnding");

        var scroller = Add<CreditsScroller>("Credits", canvas);
        // The credits start at y -400, and their end marker sits at y 2000 on the same canvas,
        // 2400 units higher.
        scroller.transform.localPosition = new Vector3(400, -400, 0);
        scroller.endPosition = Go("CreditsEnd", canvas).transform;
        scroller.endPosition.localPosition = new Vector3(400, 2000, 0);
        scroller.singleCredits = new List<GameObject>();
        foreach (string line in s_lines)
        {
            scroller.singleCredits.Add(BootUi.Text("Credit", scroller.transform, line).gameObject);
        }
        scroller.exitButton = credits.exitToMainMenu.gameObject;
        credits.creditsScroller = scroller;
    }

    static AudioSource Music(string name, string clip)
    {
        var source = Add<AudioSource>(name);
        // playOnAwake is off, so neither 180 s clip starts with the scene; one plays only when
        // something calls Play on it.
        source.playOnAwake = false;
        source.clip = Clip(clip, 180f);
        return source;
    }
}
