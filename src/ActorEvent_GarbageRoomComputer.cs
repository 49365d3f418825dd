/*
 * Drives an in-scene computer screen through states, each shown as one panel: insert disk, enter a
 * code, writing, then done or error. The director sets the state and the disk-locked flag through
 * EventFromDirector. Keyboard ComputerButtons only type while in WriteNewCode, and Enter starts
 * Writing, which blinks a reading light, plays the read sound and after 5 seconds moves to Done if
 * the disk was locked or to Error otherwise. Both outcomes send back the state name and the typed
 * text. SetState(string) is the one place where panels and the state field change.
 */
using FlowDirector.Nodes.ActorController;
using UnityEngine;
using TMPro;

public class ActorEvent_GarbageRoomComputer : SceneActorEvent
{
  private ActorGarbageRoomComputer.Packet returnPacket;
  /// <summary>
  /// Names match the strings SetState accepts and the strings the node sends and compares;
  /// NoMessage has no case in SetState.
  /// </summary>
  private enum ComputerState
  {
    NoMessage,
    InsertDisk,
    Error,
    WriteNewCode,
    Writing,
    Done
  }

  //Buttons
  [Header("Keyboard buttons")]
  public ComputerButton[] buttons;

  //Panels
  [Header("Computer Panels")]
  public GameObject errorPanel;
  public GameObject insertDiskPanel;
  public GameObject writeNewCodePanel;
  public GameObject writingPanel;
  public Animator writingLoadingBarAnim;
  public GameObject donePanel;



  //Password
  [Header("Password")]
  [Tooltip("Todas las contraseñas deben ser del mismo largo")]
  public string[] computerPasswords;
  public TextMeshProUGUI passTextMesh;

  private System.Action OnWritingDone;

  /// <summary>
  /// Set from each director packet; decides whether a write ends in Done (true) or Error (false).
  /// </summary>
  private bool m_diskLocked = false;

  //Reading light
  [Header("Reading Light")]
  public int animationLoopCount = 10;
  public float readingTime = 0.1f;
  

  public GameObject readingLight;

  //sounds
  [Header("Sounds")]
  public string buttonSoundId = "";
  public string disketteReadingSoundId = "";


  /// <summary>
  /// Only SetState writes this field.
  /// </summary>
  private ComputerState m_computerState;

  public override void OnDestroy()
  {
    base.OnDestroy();

    // Unsubscribes so the buttons no longer hold this actor's handler.
    foreach(ComputerButton cb in buttons)
    {
      cb.OnButtonPressed -= OnButtonPressed;
    }

    returnPacket = null;
    buttons = null;
    errorPanel = null;
    insertDiskPanel = null;
    writeNewCodePanel = null;
    writingPanel = null;
    writingLoadingBarAnim = null;
    donePanel = null;
    computerPasswords = null;
    passTextMesh = null;
    readingLight = null;
    buttonSoundId = null;
    disketteReadingSoundId = null;
  }

  private void Awake()
  {
    
    // Runs in Awake so the insert-disk panel and empty text are in place before Start and any
    // director event.
    ResetComputer();
  }

  private void Start()
  {
    

    foreach(ComputerButton cb in buttons)
    {
      // Each button also takes this actor's click sound id.
      cb.OnButtonPressed += OnButtonPressed;
      cb.buttonSoundId = buttonSoundId;
    }
  }

  private void ResetComputer()
  {
    SetState(ComputerState.InsertDisk);
    passTextMesh.text = "";
    
  }

  private void OnButtonPressed(string character)
  {
    if(m_computerState != ComputerState.WriteNewCode)
    {
      return;
    }
    // This button id acts as backspace, removing the last character; it is ignored on empty text.
    if(character == "NO.013")
    {
      if(passTextMesh.text.Length <= 0)
      {
        return;
      }

      string currentPassword = passTextMesh.text.Substring(0, passTextMesh.text.Length - 1);
      passTextMesh.text = currentPassword;
      return;
    }

    if(character == "Enter")
    {
      SetState(ComputerState.Writing);
    }

    else
    {
      // A character is appended only while the text has 5 or fewer, so input stops at six
      // characters.
      if(passTextMesh.text.Length > 5)
      {
        return;
      }
      passTextMesh.text += character;
    }
  }

  private void ReadingLightBlink(float val, float ratio)
  {
    // The light is on while the tween's ratio is under 0.5 and off after, so it flashes during
    // each leg.
    if(ratio < 0.5)
    {
      readingLight.SetActive(true);
    } else
    {
      readingLight.SetActive(false);
    }
  }

  void WritingDiskState()
  {
    // Blinks the light for animationLoopCount ping-pong loops and switches it off at the end.
    LeanTween.value( readingLight, ReadingLightBlink, 0f, 1f, readingTime)
      .setLoopPingPong(animationLoopCount)
      .setOnComplete(() => {
        readingLight.SetActive(false);
      });

    SFXManagerProxy.Instance.PlayMonolithicSFX(disketteReadingSoundId, disketteReadingSoundId, 1.0f);
      

    // The outcome is fixed here from m_diskLocked: the loading bar plays the matching animation
    // and the result state follows a 5 second Invoke by method name, so ErrorState and DoneState
    // must keep those names.
    if (!m_diskLocked)
    {
      writingLoadingBarAnim.Play("LoadingBarError", 0, 0);
      Invoke("ErrorState", 5.0f);
    }
    else
    {
      writingLoadingBarAnim.Play("LoadingBarSuccess", 0, 0);
      Invoke("DoneState", 5.0f);
    }
    
  }

  void ErrorState()
  {
    // Stops the read sound started in WritingDiskState before reporting.
    SFXManagerProxy.Instance.StopMonolithicSFX(disketteReadingSoundId);

    SetState(ComputerState.Error);
    writingLoadingBarAnim.Play("LoadingBarIdle", 0, 0);
    SendReturnPackage();
  }

  void DoneState()
  {
    SFXManagerProxy.Instance.StopMonolithicSFX(disketteReadingSoundId);

    SetState(ComputerState.Done);
    writingLoadingBarAnim.Play("LoadingBarIdle", 0, 0);
    SendReturnPackage();
  }
   public override void EventFromDirector(object payload)
  {
    var newPayload = payload as ActorGarbageRoomComputer.Packet;
    if(newPayload != null)
    {
      // Stored before SetState so a packet that jumps straight to Writing uses the new flag.
      m_diskLocked = newPayload.diskLocked;
      SetState(newPayload.currentState);
      // A pending write reports through this packet, so its result goes to the node that sent the
      // latest event.
      returnPacket = new ActorGarbageRoomComputer.Packet();
      returnPacket.nodeID = newPayload.nodeID;
    }
  }

  private void SendReturnPackage()
  {
    // Sent as the enum name, e.g. "Done", which the node compares against.
    returnPacket.currentState = m_computerState.ToString();
    returnPacket.DiskData = passTextMesh.text;
    SendEvent(returnPacket);
  }

  private void SetState(ComputerState newState)
  {
    SetState(newState.ToString());
  }

  private void SetState(string stateString)
  {
      // Names that match no case leave the panels and state unchanged.
      switch (stateString)
      { 
        case "InsertDisk":
          ShowPanel(insertDiskPanel);
          m_computerState = ComputerState.InsertDisk;
          break;
        case "WriteNewCode":
          // Entering code entry clears any earlier text.
          passTextMesh.text = "";
          ShowPanel(writeNewCodePanel);
          m_computerState = ComputerState.WriteNewCode;
          break;
        case "Writing":
          // The state changes before the write starts, so button presses are no longer accepted
          // during it.
          ShowPanel(writingPanel);
          m_computerState = ComputerState.Writing;
          WritingDiskState();
          break;
        case "Error":
          ShowPanel(errorPanel);
          m_computerState = ComputerState.Error;
          break;
        case "Done":
          ShowPanel(donePanel);
          m_computerState = ComputerState.Done;
          break;        
      }
  }

  private void ShowPanel(GameObject panel)
  {
    // Exactly one panel is visible after each state change.
    TurnOffAllPanels();
    panel.SetActive(true);
  }

  void TurnOffAllPanels()
  {
    insertDiskPanel.SetActive(false);
    errorPanel.SetActive(false);
    writeNewCodePanel.SetActive(false);
    writingPanel.SetActive(false);
    donePanel.SetActive(false);
  }
}
