/*
 * Runs an in-game debug tool with two front ends that act on the same gameplay managers. One is an
 * immediate-mode GUI panel drawn in OnGUI, and the other is a controller page whose TextMeshPro
 * labels are rewritten in ProcessInputs. Together they teleport to scenes, add or remove items,
 * flip user-data switches and enemy waves, save and load a slot, and start load-test scenes. Start
 * builds the sorted scene and item name lists from AllScenesData and registers ProcessInputs with
 * UserInputManager. The static instance lets SetPanel and GetStatus toggle and query visibility,
 * which gates both front ends; Update mirrors that visibility onto the panel every frame.
 */
using System;
using System.Collections.Generic;
using Cinemachine;
using Rewired;
using TMPro;
using TS.Items;
using UnityEngine;
using Random = UnityEngine.Random;
using System.Linq;
using UnityEngine.Rendering;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebugMenu : MonoBehaviour
{
    /// <summary>
    /// Set in Start and cleared in OnDestroy; the static methods reach the menu through it and do
    /// nothing, or return false, while it is null.
    /// </summary>
    private static DebugMenu instance;

    public SceneDataSO AllScenesData;
    public UserDataManager userDataManager;
    public GameplaySceneManager gameplaySceneManager;
    public GameplayMenuManager gameplayMenuManager;
    public DescriptionTextManager descriptionTextManager;

    public PlayerMovementManager movementManager;

    /// <summary>
    /// Captured once in Start so each tinted button can be followed by ResetBGColor, keeping the
    /// tint from spreading to the controls drawn after it.
    /// </summary>
    private Color oldColor;

    /// <summary>
    /// Flipped only by SetPanel; while false, OnGUI draws nothing and ProcessInputs ignores every
    /// action.
    /// </summary>
    private bool visible;

    /// <summary>
    /// Set when a Load starts and cleared only inside the last callback of the load chain, so
    /// further Load clicks are ignored until that chain finishes.
    /// </summary>
    private bool loadingSave;
    
    /// <summary>
    /// Control names registered during the last OnGUI pass, in drawing order; counter indexes into
    /// it for d-pad focus, and the list is rebuilt on every pass.
    /// </summary>
    private List<string> AllButtons = new List<string>();

    /// <summary>
    /// Latched input flags; OnGUI reads each one and clears it once it has acted on it.
    /// </summary>
    private GUIInputChecks inputs = new GUIInputChecks();
    
    /// <summary>
    /// TextureMode and the two flags below it track the three load-test modes on the
    /// SceneTextureTest page; starting one mode clears the others.
    /// </summary>
    public bool TextureMode;
    public bool LoadTestMode;
    public bool LoadTestModeVacio;

    /// <summary>
    /// Record which load-test variant was last started, so other code can read them without an
    /// instance; both are set together right before a scene load.
    /// </summary>
    public static bool isVoid = false;
    public static bool isNormal = false;

    /// <summary>
    /// Raw text from the narrative field, parsed with int.Parse only when the button is pressed, so
    /// non-numeric text throws a FormatException there.
    /// </summary>
    private string narrativeIndex = "0";
    
    /// <summary>
    /// Index into sceneList of the scene picked in the GUI dropdown; the Go button and the
    /// collapsed label both read it.
    /// </summary>
    private int indexNumberScene = 0;
    private bool showScene;
    
    private int indexNumberItem = 0;
    private bool showItem;
    
    /// <summary>
    /// Shared by the scene and item scroll views; each d-pad step adds 20 to its y so the list
    /// scrolls along with focus.
    /// </summary>
    private Vector2 scrollViewVectorScene = Vector2.zero;

    private string currentScene = "Select a Scene";
    private string currentItem = "Select an Item";
    
    private string stringToEdit = "";
    
    /// <summary>
    /// The values "DUMMY" and empty both mean "add the item without a state" in AddItem.
    /// </summary>
    private string itemStateString = "DUMMY";
    private string saveSlot = "A";
    private string activityToRun = "the-sea--electricity-flow";
    
    /// <summary>
    /// Rebuilt and sorted alphabetically in Start and cleared in OnDestroy; both front ends index
    /// into them.
    /// </summary>
    public static List<string> sceneList = new List<string>();
    public static List<string> itemList = new List<string>();
    public GameObject panel;
    public TextMeshProUGUI title;
    public TextMeshProUGUI Label1;
    public TextMeshProUGUI Label2;
    public TextMeshProUGUI Label3;
    /// <summary>
    /// Selects the controller page; d-pad left/right cycles it, and Update writes its name into the
    /// title.
    /// </summary>
    public DebugMenuState state;


    /// <summary>
    /// Second half of a synthetic click: set after a Repaint event has been turned into MouseDown,
    /// so that the next Repaint becomes MouseUp.
    /// </summary>
    private bool clickOnNext;
    /// <summary>
    /// Position in AllButtons of the control that has d-pad focus.
    /// </summary>
    private int counter;
    /// <summary>
    /// The controller-page cursors below are always kept inside their list by wrapping with
    /// Mathf.Repeat.
    /// </summary>
    private int currScene;
    private int currItem;
    private int currWave;
    // Use this for initialization
    void Start()
    {
        oldColor = GUI.backgroundColor;
        GetAllScenes();
        GetAllItems();
        instance = this;
        // From here on, every user action reaches ProcessInputs, which returns at once while the
        // menu is hidden.
        UserInputManager.ListenToActions(ProcessInputs,false);
    }

    /// <summary>
    /// Toggles the menu. Closing it hides the cursor here, and opening it shows the cursor on the
    /// next OnGUI pass.
    /// </summary>
    public static void SetPanel()
    {
        if (!instance)
            return;

        if (instance.visible)
            Cursor.visible = false;

        instance.visible = !instance.visible;
    }

    void ResetBGColor()
    {
        GUI.backgroundColor = oldColor;
    }

    void SetBGColor(Color col)
    {
        GUI.backgroundColor = col;
    }

    void GoToScene(string scene)
    {
        gameplaySceneManager.managerRefs.entranceManager.TeleportToScene(scene,true);
    }

    /// <summary>
    /// Looks up the collectable by its interactableID. The branch is chosen by the itemStateString
    /// field, not by the state argument, so a controller call, which passes the empty default,
    /// writes an empty string to itemObsBehaviourData whenever the text field holds anything but
    /// "DUMMY".
    /// </summary>
    void AddItem(string item, string state = "")
    {
        var itemBase = AllScenesData.GetItem(item);

        if (itemStateString == "DUMMY" || String.IsNullOrEmpty(itemStateString))
        {
            gameplaySceneManager.AddItemToInventory(itemBase);
        }
        else
        {
            itemBase.itemObsBehaviourData = state;
            gameplaySceneManager.AddItemToInventory(itemBase);
        }       
    }
    
    void RemoveItem(string item)
    {
        userDataManager.RemoveItem(item);
    }
    
    /// <summary>
    /// Leaves the list empty when AllScenesData is null. OnGUI then reads
    /// sceneList[indexNumberScene] on its first pass, which throws ArgumentOutOfRangeException on
    /// an empty list.
    /// </summary>
    void GetAllScenes()
    {
        sceneList = new List<string>();
        if (AllScenesData != null)
        {
            foreach (SceneDataSO.SceneDefinition scene in AllScenesData.gameScenes.scenes)
            {
                sceneList.Add(scene.Name);
            }
        }
        sceneList.Sort();
    }


    /// <summary>
    /// Collects interactableID values, the same keys AddItem looks up and RemoveItem passes to
    /// userDataManager.
    /// </summary>
    void GetAllItems()
    {
        itemList = new List<string>();
        if (AllScenesData != null)
        {
            var allItemss = AllScenesData.collectableDefinition.GetCollectableList();
            foreach (CollectableBase item in allItemss)
            {
                itemList.Add(item.interactableID);
            }
        }

        itemList.Sort();
    }

    /// <summary>
    /// Clearing instance here makes GetStatus return false and SetPanel a no-op once the menu is
    /// destroyed.
    /// </summary>
    void OnDestroy()
    {
        AllButtons?.Clear();
        sceneList?.Clear();
        itemList?.Clear();
        inputs = null;
        instance = null;
        AllScenesData = null;
        userDataManager = null;
        gameplaySceneManager = null;
        gameplayMenuManager = null;
        descriptionTextManager = null;
        movementManager = null;
    }
    /// <summary>
    /// Unity calls OnGUI several times per frame, once per event (Layout, Repaint, input).
    /// Navigation below works on the control list from the previous pass before the list is
    /// rebuilt.
    /// </summary>
    void OnGUI()
    {
        if (!visible)
            return;

        if (AllButtons.Count > 0)
        {
            // Finishes the click begun by a submit: the following Repaint is rewritten as MouseUp,
            // so GUILayout.Button sees a press and a release.
            if (clickOnNext)
            {
                if (Event.current.type == EventType.Repaint)
                {
                    clickOnNext = false;
                    Event.current.type = EventType.MouseUp;
                }
            }
            if (inputs.right)
            {
                scrollViewVectorScene += new Vector2(0,20);
                // Moving right wraps: with 3 registered controls, counter 2 becomes (2+1)%3 = 0.
                counter = (counter + 1) % AllButtons.Count;
                GUI.FocusControl(AllButtons[counter]);
                inputs.right = false;
            }
            if (inputs.left)
            {
                scrollViewVectorScene += new Vector2(0,20);
                counter--;
                // Moving left clamps at the first control instead of wrapping.
                counter = Mathf.Max(counter, 0);
                GUI.FocusControl(AllButtons[counter]);
                inputs.left = false;
            }

            if (inputs.submit)
            {
                // Only rewritten on a Repaint event, so the Layout pass of the same frame is not
                // disturbed.
                if (Event.current.type == EventType.Repaint)
                {
                    Event.current.type = EventType.MouseDown;
                    inputs.submit = false;
                    clickOnNext = true;
                }
            }
        }

        AllButtons = new List<string>();
        
        
        Cursor.visible = visible;

        GUILayout.BeginVertical();

        // Scene Selector
        GUILayout.BeginHorizontal("box");
        GUILayout.Label("Teleport to Scene:");
        GUI.SetNextControlName("SceneSelector");
        AllButtons.Add("SceneSelector");
        // The dropdown header is drawn only while the list is collapsed, and clicking it can only
        // open the list.
        if (!showScene && GUILayout.Button(currentScene))
        {
            showScene = !showScene ? true : false;
        }
        if (showScene)
        {
            scrollViewVectorScene = GUILayout.BeginScrollView(scrollViewVectorScene);
            
            for (int i = 0; i < sceneList.Count; i++)
            {
                GUI.SetNextControlName("Scene" + i);
                // Each scene button gets a control name so d-pad focus can land on it.
                AllButtons.Add("Scene" + i);
                if (GUILayout.Button(sceneList[i]))
                {
                    showScene = false;
                    currentScene = sceneList[i];
                    indexNumberScene = i;

                }
            }
            GUILayout.EndScrollView();
        }
        else
        {
            // While the list is collapsed, the label is derived again from the stored index, so
            // "Select a Scene" turns into the first sorted scene name after the first pass.
            currentScene = sceneList[indexNumberScene];
        }
        SetBGColor(Color.green);
        GUI.SetNextControlName("go");
        AllButtons.Add("go");
        if (GUILayout.Button("Go"))
        {
            GoToScene(sceneList[indexNumberScene]);
        }

        ResetBGColor();

        GUILayout.EndHorizontal();


        // Item Select
        GUILayout.BeginHorizontal("box");
        GUILayout.Label("Add Item");

        // The item dropdown and its buttons get no control names, so d-pad focus never reaches
        // them.
        if (!showItem && GUILayout.Button(currentItem))
        {
            showItem = !showItem ? true : false;
        }

        if (showItem)
        {
            scrollViewVectorScene = GUILayout.BeginScrollView(scrollViewVectorScene);
            for (int i = 0; i < itemList.Count; i++)
            {
                if (GUILayout.Button(itemList[i]))
                {
                    showItem = false;
                    currentItem = itemList[i];
                    indexNumberItem = i;
                }
            }
            GUILayout.EndScrollView();
        }
        else
        {
            currentItem = itemList[indexNumberItem];
        }

        GUILayout.Label("Item State:");

        // Capped at 25 characters; the text is passed to AddItem as the item state.
        itemStateString = GUILayout.TextField(itemStateString, 25);

        SetBGColor(Color.green);
        if (GUILayout.Button("Add"))
        {
            AddItem(itemList[indexNumberItem], itemStateString);
        }
        
        ResetBGColor();
        SetBGColor(Color.red);
        
        if (GUILayout.Button("Remove"))
        {
            RemoveItem(itemList[indexNumberItem]);
        }
        ResetBGColor();
        GUILayout.EndHorizontal();

        // Switches

        GUILayout.BeginHorizontal();

            SetBGColor(Color.green);
            // Read once per pass; the button, always green, hands the inverse to both
            // ObtainLantern and SetLanternStatus.
            bool lanternState = movementManager.GetLanternStatus();

            if (GUILayout.Button("Add lantern"))
            {
                movementManager.ObtainLantern(!lanternState);
                movementManager.SetLanternStatus(!lanternState);
            }

            ResetBGColor();
            
            // Like the switches after it, the button is tinted by the current value (red off,
            // green on) and flips that value when pressed.
            if (!userDataManager.GetLightsState())
            {
                SetBGColor(Color.red);
            }
            else
            {
                SetBGColor(Color.green);
            }

            if (GUILayout.Button("Switch Lights"))
                userDataManager.SetLightsState(!userDataManager.GetLightsState());
            
            ResetBGColor();

            bool phantasmState = userDataManager.GetPhantasmState();
            if (!phantasmState)
            {
                SetBGColor(Color.red);
            }
            else
            {
                SetBGColor(Color.green);
            }

            if (GUILayout.Button("Switch Phantasm State"))
            {
                userDataManager.SetPhantasmState(!phantasmState);
            }

            ResetBGColor();
            
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal();
        
        if (!userDataManager.GetFinalBossState())
        {
            SetBGColor(Color.red);
        }
        else
        {
            SetBGColor(Color.green);
        }

        if (GUILayout.Button("Switch Final Boss State"))
        {
            userDataManager.SetFinalBossState(!userDataManager.GetFinalBossState());
        }

        ResetBGColor();
        
        if (!userDataManager.GetGodModeStatus())
        {
            SetBGColor(Color.red);
        }
        else
        {
            SetBGColor(Color.green);
        }

        if (GUILayout.Button("Set God Mode"))
        {
            userDataManager.SetGodModeStatus(!userDataManager.GetGodModeStatus());
        }

        ResetBGColor();
        
        if (!userDataManager.GetHudStatus())
        {
            SetBGColor(Color.red);
        }
        else
        {
            SetBGColor(Color.green);
        }

        if (GUILayout.Button("Set Hud Status"))
        {
            userDataManager.SetHudStatus(!userDataManager.GetHudStatus());
        }

        ResetBGColor();
        
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal();

            //NarrativeEvent StateBranch
            var narrativeState = userDataManager.GetNarrativeCheckPoint();
            SetBGColor(Color.green);
            if (GUILayout.Button("Narrative Checkpoint"))
            {
                // Throws if the field holds non-numeric text; an empty field throws as well.
                userDataManager.SetNarrativeCheckPoint(int.Parse(narrativeIndex));
            }
            ResetBGColor();
            
            SetBGColor(Color.red);
            ResetBGColor();
            // Three characters at most, so values up to 999 can be typed.
            narrativeIndex = GUILayout.TextField(narrativeIndex, 3);

            

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();        

        WaveSaveInfo.SceneFolders folders = userDataManager.GetWaveData().GetSceneFolder();

        int waveIdx = 0;
        Action finalFunction = null;
        // One button per wave folder. Labels count from 1 while SetWave counts from 0, so "TurnOff
        // w2" calls SetWave(1, false).
        foreach (bool f in folders)
        {
            string onOff = "TurnOff";
            Color c = Color.green;

            if (!f)
            {
                c = Color.red;
                onOff = "TurnOn";
            }
            
            SetBGColor(c);
            
            if(GUILayout.Button(onOff + " w" + (waveIdx+1)))
            {
                // Copies the loop index into a local so the lambda captures this wave's index
                // rather than waveIdx, which has passed the last wave when the lambda runs.
                int index = waveIdx;
                // Deferred until after the loop, so every wave button is still drawn in this pass
                // before the wave data changes.
                finalFunction = () =>
                {
                    gameplaySceneManager.managerRefs.enemiesManager.SetWave(index, !f);
                };
                
            }
            ResetBGColor();
            waveIdx++;
        }

        if (finalFunction != null)
            finalFunction();
        
        ResetBGColor();

        GUILayout.EndHorizontal();

        
        
        // Manager Functions

        GUILayout.BeginHorizontal();
        
            SetBGColor(Color.green);
            if (GUILayout.Button("Save"))
            {
                // The completion callback is empty, so the result of the save is not read here.
                gameplaySceneManager.managerRefs.userDataManager.SaveGameplayDataOnSlot(saveSlot, (x) =>
                {
                    
                });
            }
            
            ResetBGColor();
            
            SetBGColor(Color.red);
            if (GUILayout.Button("Load"))
            {
                if (!loadingSave)
                {
                    loadingSave = true;
                    // Chain: select the slot, load gameplay data for the current build version,
                    // then read the loaded data and teleport to its lastScene. The callback
                    // arguments are never read, so the teleport runs whenever the last callback
                    // fires.
                    PersistentData.SetSaveSlotSelected(saveSlot, (noError) =>
                    {
                        PersistentData.instance.I_LoadGameplayData(gameplaySceneManager.GetCurrentBuildVersion(),
                            x =>
                            {
                                var gameData = PersistentData.LoadGameplayDataFromSelectedOrNew();
                                gameplaySceneManager.managerRefs.entranceManager.TeleportToScene(gameData.lastScene);
                                loadingSave = false;
                            });                                
                    });
                }
            }
            
            ResetBGColor();

            // Three characters at most for the slot name used by both Save and Load.
            saveSlot = GUILayout.TextField(saveSlot, 3);
            
        GUILayout.EndHorizontal();
        
        GUILayout.BeginHorizontal();
        
        // Priest Locations
        List<string> priestLocations = new List<string>();
        // Fixed set of four priest scenes; the one equal to the stored current scene is tinted
        // green.
        priestLocations.Add("Xray_A");
        priestLocations.Add("DiningRoom");
        priestLocations.Add("ObservationRoom");
        priestLocations.Add("Room2B");

        string currentPriestScene = userDataManager.GetPriestCurrentScene();
        GUILayout.Label("Priest CurrScene");
        foreach (var priestLoc in priestLocations)
        {
            Color priestColor = Color.red;
            if (String.Equals(priestLoc, currentPriestScene))
            {
                priestColor = Color.green;
            }
            SetBGColor(priestColor);
            if (GUILayout.Button(priestLoc))
            {
                if (priestColor == Color.green)
                {
                    // Pressing the location that is already current changes nothing, and the break
                    // skips drawing the buttons after it for that event.
                    break;
                }
                userDataManager.SetPriestCurrentScene(priestLoc);
            }
        }
        
        GUILayout.EndHorizontal();
        GUILayout.BeginHorizontal();

        // Ending Variables

        GUILayout.Label("Ending Variables");
        // j selects one of three ending flags. The call is used with false to read a value for the
        // tint and with true plus the inverse to flip it.
        for (int j = 0; j < 3; j++)
        {
            var endingString = "";
            if (j == 0)
                endingString = "Phantasm Killed";
            if (j == 1)
                endingString = "Antidote";
            if (j == 2)
                endingString = "Escape WithAna";
            
            Color endingColor = Color.red;
            bool endingValue = userDataManager.TestingGetSetCurrentEndingVariables(j,false);
            if(endingValue)
                endingColor = Color.green;
            
            SetBGColor(endingColor);
            if (GUILayout.Button(endingString))
            {
                userDataManager.TestingGetSetCurrentEndingVariables(j,true,!endingValue);
            }
        }

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Magic Button"))
        {
            // Always grants and enables the lantern, but lights and god mode are toggled, so a
            // second press turns those two back.
            movementManager.ObtainLantern(true);
            movementManager.SetLanternStatus(true);
            userDataManager.SetLightsState(!userDataManager.GetLightsState());
            userDataManager.SetGodModeStatus(!userDataManager.GetGodModeStatus());
        }
        GUILayout.EndHorizontal();

        GUILayout.EndVertical();
    }

    /// <summary>
    /// Handles controller actions for the page in state. A horizontal d-pad press first moves to
    /// another page, and that same action is then handled by the new page. Mathf.Repeat wraps over
    /// the five states: from Scene (0) with x = -1, Repeat(-1, 5) = 4 gives SceneTextureTest.
    /// </summary>
    private void ProcessInputs(UserInputManager.UserAction action, object payload)
    {
        if(!visible)
            return;

        if (action == UserInputManager.UserAction.DPADPressed)
        {
            var payloadVector = (Vector2) payload;
            if(payloadVector.x != 0)
                state = (DebugMenuState)Mathf.Repeat((int)state + Math.Sign(payloadVector.x), (float)DebugMenuState.SceneTextureTest + 1);
        }

        // Stays zero for actions other than a d-pad press, so the up/down checks below only react
        // to the d-pad.
        Vector2 payloadVectorAux = new Vector2();
        
        if(action == UserInputManager.UserAction.DPADPressed)
            payloadVectorAux = (Vector2) payload;

        if (state == DebugMenuState.Scene)
        {
            if(payloadVectorAux.y != 0)
                currScene = (int)Mathf.Repeat(currScene - Math.Sign(payloadVectorAux.y), sceneList.Count);
            if (action == UserInputManager.UserAction.SkipLeft)
            {
                currScene = (int)Mathf.Repeat(currScene - 10, sceneList.Count);
            }
            if (action == UserInputManager.UserAction.SkipRight)
            {
                // Jumps by ten with wrap: with 12 scenes, index 5 + 10 = 15 gives 3.
                currScene = (int)Mathf.Repeat(currScene + 10, sceneList.Count);
            }

            if (action == UserInputManager.UserAction.OpenMap)
            {
                GoToScene(sceneList[currScene]);
            }
            

            // Labels are rewritten on every action while this page is active, not only after a
            // change.
            Label1.text = "Scene Name";
            Label2.text = sceneList[currScene];
            Label3.text = "Up/Down: Scroll Scenes     Stick Click: Teleport to Scene";
        }

        if (state == DebugMenuState.Items)
        {
            if(payloadVectorAux.y != 0)
                currItem = (int)Mathf.Repeat(currItem - Math.Sign(payloadVectorAux.y), itemList.Count);
            if (action == UserInputManager.UserAction.SkipLeft)
            {
                currItem = (int)Mathf.Repeat(currItem - 10, itemList.Count);
            }
            if (action == UserInputManager.UserAction.SkipRight)
            {
                currItem = (int)Mathf.Repeat(currItem + 10, itemList.Count);
            }

            if (action == UserInputManager.UserAction.OpenMap)
            {
                // Uses the default empty state; see AddItem for how the text field still picks the
                // branch.
                AddItem(itemList[currItem]);
            }
            if (action == UserInputManager.UserAction.Cancel)
            {
                RemoveItem(itemList[currItem]);
            }
            Label1.text = "Item";
            Label2.text = itemList[currItem];
            Label3.text = "Up/Down: Scroll Items   LB/RB: Scroll +-10    Stick Click: Add      Cancel: Item";
        }

        if (state == DebugMenuState.Switches)
        {
            if (action == UserInputManager.UserAction.OpenMap)
            {
                userDataManager.SetLightsState(!userDataManager.GetLightsState());
            }

            if (action == UserInputManager.UserAction.Cancel)
            {
                userDataManager.SetPhantasmState(!userDataManager.GetPhantasmState());
            }

            // Only ObtainLantern is called here, not SetLanternStatus; the local value feeds the
            // label below.
            bool lanternState = movementManager.GetLanternStatus();
            if (action == UserInputManager.UserAction.ReloadButton)
            {
                // Inverted before the call, so ObtainLantern receives the new status, and the
                // label shows the same value.
                lanternState = !lanternState;
                movementManager.ObtainLantern(lanternState);
            }

            bool godModeState = userDataManager.GetGodModeStatus();
            if (action == UserInputManager.UserAction.SkipLeft)
            {
                godModeState = !godModeState;
                userDataManager.SetGodModeStatus(godModeState);
            }
            
            bool testingJumpMode = userDataManager.GetTestingJumpModeStatus();
            if (action == UserInputManager.UserAction.SkipRight)
            {
                // Turning jump mode on also forces god mode on and grants the lantern; turning it
                // off leaves both as they are.
                if (!testingJumpMode)
                {
                    userDataManager.SetGodModeStatus(true);
                    movementManager.ObtainLantern(true);
                }
                testingJumpMode = !testingJumpMode;
                userDataManager.SetTestingJumpModeStatus(testingJumpMode);
            }
            
            Label1.text = "";
            Label2.text = "";
            // The labels use TextMeshPro rich-text color tags, green for on and red for off.
            string lightState = $"Lights:<color=\"{(userDataManager.GetLightsState() ? "green" : "red")}\">:{(userDataManager.GetLightsState() ? "On" : "Off")}</color>";
            string phantasmState = $"Phantasm:<color=\"{(userDataManager.GetPhantasmState() ? "green" : "red")}\">:{(userDataManager.GetPhantasmState() ? "On" : "Off")}</color>";
            string lanternStateString = $"Lantern:<color=\"{(lanternState ? "green" : "red")}\">:{(lanternState ? "On" : "Off")}</color>";
            string godModeStateString = $"GodMode:<color=\"{(godModeState? "green" : "red")}\">:{(godModeState ? "On" : "Off")}</color>";
            string jumpModeStateString = $"JumpingMode:<color=\"{(testingJumpMode? "green" : "red")}\">:{(testingJumpMode ? "On" : "Off")}</color>";

            Label1.text = lightState + "\n" + phantasmState + "\n" + lanternStateString + "\n" + godModeStateString + "\n" + jumpModeStateString;

            Label3.text = "Stick Click: Switch Lights || Cancel: Switch Phantasm  || Reload: Get Lantern || SkipLeft: SetGodMode || SkipRight: SetJumpingMode";
        }

        if (state == DebugMenuState.Waves)
        {
            if(payloadVectorAux.y != 0)
                currWave = (int)Mathf.Repeat(currWave - Math.Sign(payloadVectorAux.y), 4);
            
            WaveSaveInfo.SceneFolders folders = userDataManager.GetWaveData().GetSceneFolder();

            if (action == UserInputManager.UserAction.OpenMap)
            {
                // Toggles the selected wave using the value read from folders just above.
                gameplaySceneManager.managerRefs.enemiesManager.SetWave(currWave, !folders[currWave]);
            }
            Label1.text = "";
            Label2.text = "";

            var waveState = $"Wave {currWave}:<color=\"{(folders[currWave] ? "green" : "red")}\">{(folders[currWave] ? "On" : "Off")}</color>";
            string fullWaveState = $"<color=\"{(folders[0] ? "green" : "red")}\">| 0 <color=\"{(folders[1] ? "green" : "red")}\">| 1 <color=\"{(folders[2] ? "green" : "red")}\">| 2 <color=\"{(folders[3] ? "green" : "red")}\">| 3 |";     
            Label1.text = waveState + "\n" + "\n" + fullWaveState;

            Label3.text = "Up/Down: Select Wave      Stick Click: Switch Wave";
        }

        if (state == DebugMenuState.SceneTextureTest)
        {
            if (action == UserInputManager.UserAction.SkipRight)
            {
                // Entering normal mode turns on god mode, grants the lantern and loads the normal
                // test scene; leaving it only flips the flag and loads nothing.
                if (!TextureMode)
                {
                    userDataManager.SetGodModeStatus(true);
                    movementManager.ObtainLantern(true);
                    SceneManager.LoadScene("LoadTest_init_Normal");
                    isVoid = false;
                    isNormal = true;
                }
                Debug.Log("Entre a SkipRight ");
                TextureMode =  !TextureMode;
            }
            else if (action == UserInputManager.UserAction.ReloadButton)
            {
                // Starting the load test clears the other two modes and loads LoadTest_init with
                // isVoid false.
                if (!LoadTestMode)
                {
                    TextureMode = false;
                    LoadTestModeVacio = false;
                    SceneManager.LoadScene("LoadTest_init");
                    isVoid = false;
                    isNormal = false;
                }
                LoadTestMode = !LoadTestMode;
            }
            else if (action == UserInputManager.UserAction.SkipLeft)
            {
                // Loads the same scene as the load test; isVoid set to true is what marks this
                // variant.
                if (!LoadTestModeVacio)
                {
                    TextureMode = false;
                    LoadTestMode = false;
                    SceneManager.LoadScene("LoadTest_init");
                    isVoid = true;
                    isNormal = false;
                }
                LoadTestModeVacio =  !LoadTestModeVacio;
            }
            // Checked on its own rather than as part of the else-if chain: it clears all three
            // modes, resets LoadCancelManager.isCancelLoadingScenes and loads LoadTest_Cancel.
            if (action == UserInputManager.UserAction.OpenMap)
            {
                Debug.Log("SALI DEL TEST");
                TextureMode = false;
                LoadTestMode = false;
                LoadTestModeVacio = false;
                LoadCancelManager.isCancelLoadingScenes = false;
                SceneManager.LoadScene("LoadTest_Cancel");
            }
            
            Label1.text = "LOAD TESTINGS";
            
            string normalMode = $"Normal Test :<color=\"{(TextureMode ? "green" : "red")}\">:{(TextureMode ? "On" : "Off")}</color>";
            string loadMode = $"Load Test :<color=\"{(LoadTestMode ? "green" : "red")}\">:{(LoadTestMode ? "On" : "Off")}</color>";
            string loadModeVoid = $"Load Test Vacio:<color=\"{(LoadTestModeVacio? "green" : "red")}\">:{(LoadTestModeVacio ? "On" : "Off")}</color>";

            Label1.text = normalMode + "\n" + "\n" + loadMode + "\n" + "\n" + loadModeVoid;

            Label3.text = "SkipRight: Normal Test | SkipLeft: LoadTest Vacio |  Reload: LoadTest | Stick Click: Finish Test";
        }
        
    }


    /// <summary>
    /// Runs every frame whether or not the menu is visible, so the panel follows SetPanel within
    /// one frame.
    /// </summary>
    void Update()
    {
        panel.SetActive(visible);
        title.text = state.ToString();
    }

    /// <summary>
    /// Lets other code query visibility without holding a reference; returns false when no menu
    /// exists.
    /// </summary>
    public static bool GetStatus()
    {
        if (instance == null)
        {
            return false;
        }
        return instance.visible;
    }
    /// <summary>
    /// Turns the raw horizontal d-pad axis into one-shot left/right events. letgo records whether
    /// the previous read was zero, so holding the axis at 1 for three frames sets right only on the
    /// first frame. letgo starts false, so an axis already held at the first read fires nothing
    /// until it returns to zero.
    /// </summary>
    public class GUIInputChecks
    {
        public float axis;
        public bool left;
        public bool right;
        public bool submit;
        public bool cancel;

        private bool letgo;

        public void UpdateInputs()
        {
            axis = Input.GetAxisRaw("HorizontalDPAD");

            if (axis > 0 && letgo)
            {
                right = true;
            }

            if (axis < 0 && letgo)
            {
                left = true;
            }

            if (axis == 0)
                letgo = true;
            else
                letgo = false;

            // Latched on the frame the button goes down; OnGUI clears it on the Repaint event that
            // starts the synthetic click.
            if (Input.GetButtonDown("Submit"))
            {
                submit = true;
            }
        }
    }

    /// <summary>
    /// ProcessInputs cycles through these pages by integer value and uses SceneTextureTest + 1 as
    /// the count, so a value added after SceneTextureTest would be skipped.
    /// </summary>
    public enum DebugMenuState
    {
        Scene,
        Items,
        Switches,
        Waves,
        SceneTextureTest
    }
}
