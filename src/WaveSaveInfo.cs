/*
 * Stores one boolean per wave in a list that survives serialization through the SceneFolders
 * subclass. UpdateData overwrites an existing index and ignores indices outside the list, so the
 * list does not grow; InitialInfo starts with four waves, only the first set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class WaveSaveInfo
{
    [Serializable]
    public class SceneFolders : List<bool> { }

    public SceneFolders FolderInfo = new SceneFolders();

    public SceneFolders GetSceneFolder()
    {
        return FolderInfo;
    }

    public void UpdateData(int waveNumber, bool set)
    {
        if (waveNumber < 0 || waveNumber >= FolderInfo.Count)
        {
            return;
        }
        FolderInfo[waveNumber] = set;
    }

    public static WaveSaveInfo InitialInfo()
    {
        WaveSaveInfo initialValue = new WaveSaveInfo();
        initialValue.FolderInfo = new SceneFolders() { true, false, false, false };

        return initialValue;
    }
}
