using static Build;

// "MenuLose": the lose menu, continue from the soft save or go to the main menu.
public static class LoseMenuScene
{
    public static void Build()
    {
        var canvas = EndParts.Canvas("LoseCanvas");
        var dead = Add<DeadMenuManager>("DeadMenuManager");
        dead.continuePlaying = EndParts.OptionButton("ContinueButton", "Continue", canvas, 0);
        dead.exitToMainMenu = EndParts.OptionButton("ExitButton", "Main Menu", canvas, -150);
        dead.userDataManager = Add<UserDataManager>("UserDataManager");
        dead.gameData = GameData.Get();
    }
}
