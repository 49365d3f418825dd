/*
 * Drives a multi-stage door puzzle: each stage in statesSolve names a target by compass direction,
 * door or element, and every time a stage is entered a random layout rotates the floor compass and
 * reshuffles which direction holds which door and element. Door choices arrive from the director
 * as packets whose port name starts with N, S, L or R; a correct door advances m_currentState and
 * a wrong one resets it to 0. Each choice ends either with a Completed reply after the last stage
 * or with a curtain teleport, a rebuilt layout and an OnTeleport reply. Start must run first,
 * since it sets sequenceLength and builds the first layout.
 */
using System.Collections.Generic;
using FlowDirector.Ports;
using UnityEngine;
using FlowDirector.Nodes.Internal;
using System;
using FlowDirector.Nodes.Custom;

public class InfiniteSceneCustomActor : SceneActorEvent
    {

    #region StateClasses

    /// <summary>
    /// Pairs a stage's solution with the scene root shown only while that stage is current.
    /// </summary>
    [Serializable]
    public class StateData
        {
        public StateSolve stateSolution;
        public GameObject stateRootElement;
        }

    public enum Elements
        {
        None = -1,
        Water = 0,
        Fire = 1,
        Earth = 2,
        Air = 3
        }

    public enum Doors
        {
        None = -1,
        Cooper = 0,
        Iron = 1,
        Gold = 2,
        Wood = 3
        }

    /// <summary>
    /// MakeStateConfig casts a random 0 to 3 into this enum, so North to East must keep the values
    /// 0 to 3.
    /// </summary>
    public enum Directions
        {
        None = -1,
        North = 0,
        South = 1,
        West = 2,
        East = 3

        }
    /// <summary>
    /// Only one field is used per stage: GetCurrentDoorSolve checks direction first, then door,
    /// then element, and falls back to North when all are None.
    /// </summary>
    [Serializable]
    public class StateSolve
        {
        public Doors correctDoor = Doors.None;
        public Elements correctElement = Elements.None;
        public Directions correctDirection = Directions.None;
        }

    /// <summary>
    /// One random stage layout: which way the compass points, where each door and element stands,
    /// and how directions read on the rotated compass map to real ones.
    /// </summary>
    [Serializable]
    public class StateConfiguration
        {
        public Directions northPointer;
        public float nortPointerAngle;

        public Dictionary<Directions, Doors> doorDict =
            new Dictionary<Directions, Doors>();

        public Dictionary<Directions, Elements> elementDict =
            new Dictionary<Directions, Elements>();

        /// <summary>
        /// Maps a direction as read on the rotated compass to the real direction; filled once by
        /// SetRotationPointer, which uses Add and so needs a fresh configuration each time.
        /// </summary>
        public Dictionary<Directions, Directions> FromRotatedToRealDirectionDic =
           new Dictionary<Directions, Directions>();
        /// <summary>
        /// Each case is a quarter-turn rotation: with the compass pointing East, compass North is
        /// real East, East is South, South is West and West is North. A value other than the four
        /// directions leaves the map empty and the angle at 0.
        /// </summary>
        public void SetRotationPointer(Directions nortPointsTo)
            {
            switch (nortPointsTo)
                {
                
                case Directions.North:
                    FromRotatedToRealDirectionDic.Add(Directions.North, Directions.North);
                    FromRotatedToRealDirectionDic.Add(Directions.South, Directions.South);
                    FromRotatedToRealDirectionDic.Add(Directions.West, Directions.West);
                    FromRotatedToRealDirectionDic.Add(Directions.East, Directions.East);
                    break;

                case Directions.South:
                    FromRotatedToRealDirectionDic.Add(Directions.North, Directions.South);
                    FromRotatedToRealDirectionDic.Add(Directions.South, Directions.North);
                    FromRotatedToRealDirectionDic.Add(Directions.West, Directions.East);
                    FromRotatedToRealDirectionDic.Add(Directions.East, Directions.West);
                    break;

                case Directions.West:
                    FromRotatedToRealDirectionDic.Add(Directions.North, Directions.West);
                    FromRotatedToRealDirectionDic.Add(Directions.South, Directions.East);
                    FromRotatedToRealDirectionDic.Add(Directions.West, Directions.South);
                    FromRotatedToRealDirectionDic.Add(Directions.East, Directions.North);
                    break;

                case Directions.East:
                    FromRotatedToRealDirectionDic.Add(Directions.North, Directions.East);
                    FromRotatedToRealDirectionDic.Add(Directions.South, Directions.West);
                    FromRotatedToRealDirectionDic.Add(Directions.West, Directions.North);
                    FromRotatedToRealDirectionDic.Add(Directions.East, Directions.South);
                    break;
                }

            // Y angle for FloorCompass: North 0, East 90, South 180, West 270 degrees, matching
            // the rotation applied to the map above.
            nortPointerAngle = 0.0f;
            if (nortPointsTo == Directions.North)
                {
                nortPointerAngle = 0;
                }
            if (nortPointsTo == Directions.South)
                {
                nortPointerAngle = 180;
                }

            if (nortPointsTo == Directions.West)
                {
                nortPointerAngle = 270;
                }

            if (nortPointsTo == Directions.East)
                {
                nortPointerAngle = 90;
                }
            }
        #region getters
        /// <summary>
        /// Reverse lookup from element to direction; because each element occupies exactly one
        /// direction, the first match is the only one. Returns None when the element is absent.
        /// </summary>
        public Directions GetElementDirectionPos(Elements elementType)
            {
            foreach (var keyValue in elementDict)
                {
                if (keyValue.Value == elementType)
                    {
                    return keyValue.Key;
                    }
                }
            return Directions.None;
            }

        public Directions GetDoorDirectionPos(Doors doorType)
            {

            foreach (var keyValue in doorDict)
                {
                if (keyValue.Value == doorType)
                    {
                    return keyValue.Key;
                    }
                }
            return Directions.None;
            }

        #endregion
        #region destructor
        /// <summary>
        /// Empties and drops the three maps; the configuration cannot be used afterwards.
        /// </summary>
        public void Destroy()
            {
            doorDict?.Clear();
            doorDict = null;
            
            elementDict?.Clear();
            elementDict = null;

            FromRotatedToRealDirectionDic?.Clear();
            FromRotatedToRealDirectionDic = null;
            }
        #endregion
        }

    /// <summary>
    /// Stages in play order; its count becomes sequenceLength in Start.
    /// </summary>
    public List<StateData> statesSolve;

    /// <summary>
    /// Teleport targets, one per direction the player can leave through.
    /// </summary>
    public List<InfinitePuzzleItemCollection.ElementsPos> PlayerPositions;
    public InfinitePuzzleItemCollection ItemsData;
    public Transform FloorCompass;
    /// <summary>
    /// Index of the current stage; reaching sequenceLength means the puzzle is solved.
    /// </summary>
    private int m_currentState = 0;
    private int sequenceLength = 0;
    private StateSolve m_stateSolution;
    private StateConfiguration m_stateConfig;
    public string openDoorSFXId = "DoorMetalLightOpen";
    public string closedDoorSFXId = "DoorMetalLightClosed";
    private int hangingManTween = 0;
    /// <summary>
    /// Copy of the last director packet, reused as the reply with portName rewritten to Completed
    /// or OnTeleport.
    /// </summary>
    private InfiniteSceneCustomNode.Packet returnPacket;
    private char nextCorrect = 'N';
    private char currentLookLastPuzzle = 'N';

    #endregion
    //clear events and instance variables
    #region life cycle methods
    public override void OnDestroy()
        {
        base.OnDestroy();
        statesSolve?.Clear();
        statesSolve = null;

        PlayerPositions?.Clear();
        PlayerPositions = null;
        ItemsData = null;
        FloorCompass = null;
        
        openDoorSFXId = null;
        closedDoorSFXId = null;
        
        m_stateSolution = null;
        // Clears the maps of the configuration built by SetState.
        m_stateConfig.Destroy();
        m_stateConfig = null;

        returnPacket = null;
        }
    #endregion
    //prepare initial values of variable and configurate initial scene state
    #region initial setup methods
    void Start()
        {
        sequenceLength = statesSolve.Count;
        SetState();
        // Runs after SetState has copied the marker placements onto doors and elements, so hiding
        // the markers does not move them.
        ItemsData.HideDoors();
        ItemsData.HideElements();
        }

    /// <summary>
    /// Rebuilds the current stage: every stage root off, a new random layout for the current
    /// solution, props placed, then only the current root back on. Example: with three stages and
    /// m_currentState 1, only the second root ends active.
    /// </summary>
    void SetState()
        {
        foreach (StateData state in statesSolve)
            {
            state.stateRootElement.SetActive(false);
            }
        m_stateSolution = GetCurrStateSolution(m_currentState);
        m_stateConfig = MakeStateConfig(m_stateSolution);
        SetSceneComponents(m_stateConfig);
        int stateCounter = 0;
        foreach (StateData state in statesSolve)
            {
            bool setAct = stateCounter == m_currentState;
            statesSolve[stateCounter].stateRootElement.SetActive(setAct);
            stateCounter++;
            }
        }
    #endregion
    //Setup props of the scene depending on given state config
    #region set scene states
    private void SetSceneComponents(StateConfiguration mStateConfig)
        {
        // Rotates the compass about Y so its pointer shows the layout's northPointer.
        FloorCompass.localRotation = Quaternion.Euler(0f, mStateConfig.nortPointerAngle, 0f);
        SetElementPosition(Elements.Air, mStateConfig);
        SetElementPosition(Elements.Earth, mStateConfig);
        SetElementPosition(Elements.Fire, mStateConfig);
        SetElementPosition(Elements.Water, mStateConfig);
        SetDoorPosition(Doors.Cooper, mStateConfig);
        SetDoorPosition(Doors.Gold, mStateConfig);
        SetDoorPosition(Doors.Iron, mStateConfig);
        SetDoorPosition(Doors.Wood, mStateConfig);
        }

    private void SetDoorPosition(Doors doorType, StateConfiguration mStateConfig)
        {
        Transform doorTr = ItemsData.GetDoorTransform(doorType);
        Directions doorDirection = mStateConfig.GetDoorDirectionPos(doorType);
        Transform initDoorPos = ItemsData.GetDoorInitPos(doorDirection);
        // Doors take position and rotation from the marker, while elements only take position.
        doorTr.position = initDoorPos.position;
        doorTr.rotation = initDoorPos.rotation;
        }

    private void SetElementPosition(Elements elementType,StateConfiguration mStateConfig)
        {
        Transform elementTr = ItemsData.GetElementTransform(elementType);
        Directions elementDirection = mStateConfig.GetElementDirectionPos(elementType);
        Transform initElementPos = ItemsData.GetElementInitPos(elementDirection);
        elementTr.position = initElementPos.position;
        }
    #endregion
    //creates a new config depending on given solution, random instance will be generated each time is called
    #region Configuration MakeState
    StateConfiguration MakeStateConfig(StateSolve stateSolution)
        {
        //Create instance of StateConfig
        StateConfiguration stateConfig = new StateConfiguration();
        //Generate random pointer value
        int pointer = UnityEngine.Random.Range(0, 4);
        //set config pointer
        stateConfig.northPointer = (Directions)pointer;
        //get pointer final transform
        stateConfig.SetRotationPointer(stateConfig.northPointer);
        //get elements
        List<Elements> elements = new List<Elements>()
            {
            Elements.Air,
            Elements.Earth,
            Elements.Water,
            Elements.Fire 
            };
        //randomize elements
        elements.RandomShuffle();
        //set elements positions
        Dictionary<Directions, Elements> elementDict = stateConfig.elementDict;
        // After shuffling, the four directions each get one distinct element, which the reverse
        // lookups in StateConfiguration depend on.
        elementDict.Add(Directions.North, elements[0]);
        elementDict.Add(Directions.South, elements[1]);
        elementDict.Add(Directions.West, elements[2]);
        elementDict.Add(Directions.East, elements[3]);
        //get doors
        List<Doors> doors = new List<Doors>()
            {
            Doors.Cooper,
            Doors.Gold,
            Doors.Iron,
            Doors.Wood
            };
        //randomize doors
        doors.RandomShuffle();
        //set door positions
        Dictionary<Directions, Doors> doorDict = stateConfig.doorDict;
        // Same one-to-one assignment for doors; SetDoorPosition needs every door to have a
        // direction.
        doorDict.Add(Directions.North, doors[0]);
        doorDict.Add(Directions.South, doors[1]);
        doorDict.Add(Directions.West, doors[2]);
        doorDict.Add(Directions.East, doors[3]);
        

        //return config
        return stateConfig;
        }
    #endregion
    //Getter for the current progress "solve" on the puzzle
    #region Progress Management
    StateSolve GetCurrStateSolution(int state)
        {
        // Returns the solution of stage state, or null when statesSolve is empty.
        if (statesSolve.Count > 0 && statesSolve.Count >= state)
            {
            return statesSolve[state].stateSolution;
            }
        return null;
        }
    #endregion
    //Evaluates the status of the scene
    #region Event Management
    public override void EventFromDirector(object payload)
        {
        // Payloads of other types are ignored.
        InfiniteSceneCustomNode.Packet packet = payload as InfiniteSceneCustomNode.Packet;
        if (packet != null)
            {
            // A fresh copy keeps the node's uid as nodeID, which the node compares against its own
            // uid before acting on the reply.
            returnPacket = new InfiniteSceneCustomNode.Packet();
            returnPacket.nodeID = packet.nodeID; 
            returnPacket.portName = packet.portName;
            
            ProcessInput(returnPacket.portName);
            }
        }

    /// <summary>
    /// True when the door letter names the direction GetCurrentDoorSolve resolves for the current
    /// layout.
    /// </summary>
    bool DoorIsNextDoor(char door)
        {
        Directions dirDoor = GetDoorDirection(door);
       
        return GetCurrentDoorSolve() == dirDoor;
        }

    /// <summary>
    /// Letters are the first characters of the node's input ports North, South, Left and Right; L
    /// and R stand for West and East, and any other letter gives None.
    /// </summary>
    Directions GetDoorDirection(char door)
        {
        Directions dirDoor = Directions.None;
        switch (door)
            {
            case 'N':
                dirDoor = Directions.North;
                break;
            case 'S':
                dirDoor = Directions.South;
                break;
            case 'L':
                dirDoor = Directions.West;
                break;
            case 'R':
                dirDoor = Directions.East;
                break;
            }
        return dirDoor;
        }

    public Directions GetCurrentDoorSolve()
        {
        //if solution is by compass
        Directions returnDirection = Directions.North;
        if(m_stateSolution.correctDirection != Directions.None)
            {
            // Direction targets are read on the rotated compass: with northPointer West and a
            // correct direction of North, the correct door is the real West one.
            returnDirection = m_stateConfig.FromRotatedToRealDirectionDic[m_stateSolution.correctDirection];
            }
        else if(m_stateSolution.correctDoor != Doors.None)
            {
            // Door and element targets follow wherever the layout placed that door or element.
            returnDirection = m_stateConfig.GetDoorDirectionPos(m_stateSolution.correctDoor);
            }
        else if(m_stateSolution.correctElement != Elements.None)
            {
            returnDirection = m_stateConfig.GetElementDirectionPos(m_stateSolution.correctElement);
            }
        return returnDirection;
        }
        public void ProcessInput(string doorName)
        {
        // Only the first character is used, so a port name like Left is read as L.
        char door = doorName[0];
        // Both clauses require the correct door at a stage index up to the last; once
        // m_currentState has reached sequenceLength, even a correct door resets it.
        if (m_currentState < sequenceLength-1 && DoorIsNextDoor(door) || 
            m_currentState == sequenceLength-1 && DoorIsNextDoor(door))
            {
            m_currentState++;
            } 
        else
            {
            m_currentState = 0;
            
            }
        // Example: with three stages, a correct door at index 2 makes it 3, so Completed is sent
        // and no teleport happens.
        if (m_currentState == sequenceLength)
            {
            //start sound

            PlayDoorSFX(openDoorSFXId);
            returnPacket.portName = "Completed"; 
            SendEvent(returnPacket);
            return;
            }
        else
            {
            // Reached after a correct or a wrong door; after a wrong one SetState rebuilds stage 0
            // with a new layout.
            TeleportToPosition(GetDoorDirection(door));
            }


        }
    
    public void TeleportToPosition(Directions doorDirection)
        {
        
        Transform targetPosition = null;
        // No break, so if several entries share the direction the last one wins; with no match the
        // target stays null.
        foreach (var position in PlayerPositions)
            {
            if (doorDirection == position.direction)
                {
                targetPosition = position.initPosition;
                }
            }
        
        //start sound
        PlayDoorSFX(openDoorSFXId);
        
        //Apply teleport
        returnPacket.portName = "OnTeleport";
        
        // Inside the StartCurtain callback the player is moved and the next stage layout built
        // before the OnTeleport reply is sent, the closing sound played and ContinueCurtain
        // called.
        LoadingCurtainsManager.StartCurtain(
            
            ()=> 
            {
            PlayerController.SetPosition(targetPosition);
            PlayerController.ResetAnimation();
            //after, update the states (subsequent player look direction and puzzle elements will change,
            //this can be done at any moment, because they will be at viewport once the game is ready
            SetState();
            //now we send the event back to the nodes with the "packet" o report what has changed 
            SendEvent(returnPacket);

            
            //end sound
            PlayDoorSFX(closedDoorSFXId);

            LoadingCurtainsManager.ContinueCurtain(() => {});
            }, 
            null);
        
        }

    void PlayDoorSFX(string sfxId)
        {
        // The sound is skipped when the SFX proxy or its manager is missing.
        if (SFXManagerProxy.Instance != null && SFXManagerProxy.Instance.sfxManager != null)
            {
            // Stopping the door channel first keeps the open and closed sounds from overlapping.
            SFXManagerProxy.Instance.sfxManager.StopMonolithicSFX("door");
            SFXManagerProxy.Instance.PlayMonolithicSFX(
                "door",
                sfxId,
                volume:1.0f,
                loop:false,
                pitch:1.0f);
            }
        }

    void OnComplete(Vector3 pos)
        {
        }

    private char GetRandomDoor()
        {
        char[] arrLetters = "NSLR".ToCharArray();
        return arrLetters[UnityEngine.Random.Range(0,4)];
        }
    
    #endregion
    }
