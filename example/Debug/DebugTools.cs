using TMPro;
using UnityEngine;

// The testers' tools (J14): the debug menu the gameplay managers carry (opened after the cheat key
// sequence, its pages turned with the D-pad), and the load test's scenes: LoadTest_init holds the
// LoadTestManager that cycles the test rooms through LoadTest_MidScene, LoadTest_Cancel ends it;
// LoadTest_init_Normal holds the LoadTestManagerNormal that teleports the game through its rooms.
public static class DebugTools
{
    public const string LoadTestInit = "LoadTest_init";
    public const string LoadTestInitNormal = "LoadTest_init_Normal";
    public const string LoadTestMid = "LoadTest_MidScene";
    public const string LoadTestCancel = "LoadTest_Cancel";
    public static readonly string[] LoadTestRooms =
    {
        "LoadTest_Bathroom_A", "LoadTest_Corridor_1C", "LoadTest_WaitingRoom",
        "LoadTest_Bathroom_A_vacia", "LoadTest_Corridor_1C_vacia", "LoadTest_WaitingRoom_vacia",
    };
    // The normal test's rooms, by build name; the data asset holds them as "Test_<name>" (after the
    // game's rooms in the debug menu's sorted list).
    public static readonly string[] NormalTestRooms = { "Bathroom_A", "Corridor_1C", "WaitingRoom" };

    public static void Register()
    {
        EngineHost.RegisterScene(LoadTestInit, TestScene<LoadTestManager>);
        EngineHost.RegisterScene(LoadTestInitNormal, TestScene<LoadTestManagerNormal>);
        EngineHost.RegisterScene(LoadTestMid, () => Build.Add<TestingMidScene>("TestingMidScene"));
        EngineHost.RegisterScene(LoadTestCancel, () => Build.Add<LoadCancelManager>("LoadCancelManager"));
        foreach (string room in LoadTestRooms)
        {
            // A test room: what it holds is only there to be loaded; its SceneRequiredComponents tells
            // the load test it is ready.
            EngineHost.RegisterScene(room, () => Build.Add<SceneRequiredComponents>("SceneRequiredComponents"));
        }
        foreach (string room in NormalTestRooms)
        {
            // A gameplay room the game enters: the shell every room shares.
            EngineHost.RegisterScene(room, () => Rooms.BuildShell(room));
        }
    }

    // The debug menu under the gameplay managers: a panel with its page title and three labels.
    public static void AddDebugMenu(GameplaySceneManager sceneManager, SceneDataSO db, Transform parent)
    {
        ManagerRefs refs = sceneManager.managerRefs;
        DebugMenu menu = Build.Add<DebugMenu>("DebugMenu", parent);
        menu.AllScenesData = db;
        menu.gameplaySceneManager = sceneManager;
        menu.userDataManager = refs.userDataManager;
        menu.gameplayMenuManager = refs.menuManager;
        menu.movementManager = refs.characterManager;
        Canvas canvas = BootUi.Canvas("DebugCanvas", menu.transform);
        menu.panel = BootUi.Go("DebugPanel", canvas.transform, 640f, 360f, 800f, 400f);
        menu.title = BootUi.Text("Title", menu.panel.transform, "", 0f, 160f);
        menu.Label1 = BootUi.Text("Label1", menu.panel.transform, "", 0f, 80f);
        menu.Label2 = BootUi.Text("Label2", menu.panel.transform, "", 0f, 0f);
        menu.Label3 = BootUi.Text("Label3", menu.panel.transform, "", 0f, -160f);
        menu.panel.SetActive(false);
    }

    // The load test's first scene (LoadTestManager) and the normal test's (LoadTestManagerNormal): the timings they show.
    static void TestScene<T>() where T : MonoBehaviour
    {
        T manager = Build.Add<T>(typeof(T).Name);
        Canvas canvas = BootUi.Canvas("LoadTestCanvas", manager.transform);
        Build.Set(manager, "loadSceneName", Label(canvas, "SceneName", 600f));
        Build.Set(manager, "unloadSceneTime", Label(canvas, "UnloadTime", 560f));
        Build.Set(manager, "loadSceneTime", Label(canvas, "LoadTime", 520f));
        Build.Set(manager, "totalSceneTime", Label(canvas, "TotalTime", 480f));
        Build.Set(manager, "loadSceneTimerText", Label(canvas, "Timer", 440f));
        Build.Set(manager, "stopLoadingButtonText", Label(canvas, "StopLoading", 400f));
    }

    static TextMeshProUGUI Label(Canvas canvas, string name, float y)
    {
        return BootUi.Text(name, canvas.transform, "", 200f, y);
    }
}
