/*
 * Teleports once to SceneToGO after this component's Update has added up two seconds, through the
 * entrance manager's testing teleport. A static counter shared by all instances stops Update
 * entirely once more than 600 teleports have happened. Awake clears and hides the developer
 * console.
 */
using UnityEngine;

public class MoveToSceneTest : MonoBehaviour
{
    public string SceneToGO;

    private float timeTOGO = 2f;

    private float timer;

    private bool timerReady;

    private bool sceneLoaded;

    public static MoveToSceneTest instance;
    public static int times;

    private void Awake()
    {
        Debug.ClearDeveloperConsole();
        Debug.developerConsoleVisible = false;
        instance = this;
    }

    private void Update()
    {
        if(times > 600)
        {
            return;
        }

        timer += Time.deltaTime;
        if (!timerReady && timer >= timeTOGO)
        {
            timerReady = true;

            var em = ((GameplaySceneManager)GameplaySceneManager.Instance()).GetEntranceManager();
            times++;
            em.TeleportToSceneTesting(SceneToGO);
        }
    }
}
