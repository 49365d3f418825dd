/*
 * Models one door as two DoorConnector sides, possibly in different scenes. It combines their
 * per-side flags with a shared persisted lock record to answer lock, block and open queries. The
 * persisted record has to be filled first, by SetPersistanceData from the sides or from loaded
 * info, because every locked result also reads doorPersistenceData.isLocked.
 */
using UnityEngine;
using static SceneDataSO;

public class DoorData
{
    public string uid;
    public DoorConnector sideA;
    private string sideAScene;
    public DoorConnector sideB;
    private string sideBScene;
    public GameplayEntranceManager.DoorPersistenceInfo doorPersistenceData;

    public DoorData(string uidSideA, string uidSideB, DoorConnector doorSideAData, DoorConnector doorSideBData, string doorSideADataScene, string doorSideBDataScene)
    {
        sideA = doorSideAData;
        sideB = doorSideBData;
        sideAScene = doorSideADataScene;
        sideBScene = doorSideBDataScene;

        // With no second side the id is the first side's alone; otherwise both are joined, so
        // sides "A1" and "B2" give "A1/B2".
        if (string.IsNullOrEmpty(uidSideB))
        {
            uid = uidSideA;
            return;
        }

        uid = uidSideA + "/" + uidSideB;

    }

    public bool IsForceBlocked()
    {
        // A one-sided sideA counts as blocked even when the persisted record is not force-locked.
        return doorPersistenceData.isForceLocked || sideA.isOneSided;
    }

    public void SetPersistanceData()
    {
        // For two-sided doors the record is locked or force-blocked if either connector says so.
        if (!sideA.isOneSided)
        {
            doorPersistenceData = new GameplayEntranceManager.DoorPersistenceInfo()
            {
                dooruid = uid,
                isLocked = sideA.isLockedInThisSide || sideB.isLockedInThisSide,
                isForceLocked = sideA.isForceBlocked || sideB.isForceBlocked
            };
        }
        else
        {
            // One-sided doors are stored as unlocked but force-locked, so IsDoorOpened reports
            // them closed unless all doors are forced open.
            doorPersistenceData = new GameplayEntranceManager.DoorPersistenceInfo()
            {
                dooruid = uid,
                isLocked = false,
                isForceLocked = true
            };
        }
    }

    public void SetPersistanceData(GameplayEntranceManager.DoorPersistenceInfo doorPersistenceInfo)
    {
        // Replaces the derived record with one supplied by the caller, such as restored save data.
        doorPersistenceData = doorPersistenceInfo;
    }

    public bool IsLockedOnOtherSide(DoorConnector doorConnector)
    {
        if (doorConnector.isOneSided)
            return false;

        DoorConnector unlockCheckDoor = null;
        if (sideA == doorConnector)
        {
            unlockCheckDoor = sideB;
        }
        else if (sideB == doorConnector)
        {
            unlockCheckDoor = sideA;
        }


        // The connector is expected to be sideA or sideB. A side reads as locked only when its own
        // flag and the shared persisted lock are both set, so SetLocked(false) clears the lock as
        // seen from either side.
        return unlockCheckDoor.isLockedInThisSide && doorPersistenceData.isLocked;
    }

    public bool IsLockedOnThisSide(DoorConnector doorConnector)
    {
        DoorConnector unlockCheckDoor = null;
        if (sideA == doorConnector)
        {
            unlockCheckDoor = sideA;
        }
        else if (sideB == doorConnector)
        {
            unlockCheckDoor = sideB;
        }


        return unlockCheckDoor.isLockedInThisSide && doorPersistenceData.isLocked;
    }
    public void SetLocked(bool b)
    {
        doorPersistenceData.isLocked = b;
    }

    public SceneDataSO.DoorType GetDoorType()
    {
        // The type is read from sideA only.
        return sideA.DoorType;
    }

    public bool IsDoorOpened(bool lightState, bool forcedAllDoorsOpened)
    {
        // Example: unlocked, not blocked, Electric type and lightState false gives false;
        // forcedAllDoorsOpened true then turns the result to true regardless.
        var doorState = !doorPersistenceData.isLocked && !IsForceBlocked();

        if (GetDoorType() == SceneDataSO.DoorType.Electric)
        {
            doorState &= lightState;
        }

        doorState |= forcedAllDoorsOpened;



        return doorState;
    }

    public bool IsDoorOnScene(string getCurrentSceneId)
    {
        // Matches if either side lives in the given scene, comparing ordinally.
        if (string.Equals(sideAScene, getCurrentSceneId))
        {
            return true;
        }
        if (string.Equals(sideBScene, getCurrentSceneId))
        {
            return true;
        }
        return false;
    }

    public bool IsVariableLockeable()
    {
        return (sideA != null && sideA.lockControlledByVariable) || (sideB != null && sideB.lockControlledByVariable);
    }
}
