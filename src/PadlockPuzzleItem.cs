/*
 * Four-drum padlock item whose drum positions and combination are kept in PadlockItemData.
 * SetupItem restores the drums from saved data, or starts them at 0 with a default combination.
 * Every drum turn rechecks all drums against the combination. On a match it locks the drums, plays
 * the open animation and reports the item id. GetItemData writes the current positions back for
 * saving.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
public class PadlockPuzzleItem : MonoBehaviour, IItemPuzzle
{
    [SerializeField]
    private List<PadlockDrumItem> Padlocks;

    private PadlockItemData m_itemData;

    private Action<string> OnPuzzleReadyCallback;
    [SerializeField]
    private Animation OnPuzzleReady;
    private string m_itemId;
    public void SetupItem(string itemId, object itemData, Action<string> OnPuzzleReady, Action<string, string, int> showCommentary)
    {
        m_itemId = itemId;
        OnPuzzleReadyCallback = OnPuzzleReady;
        if (itemData != null && itemData is PadlockItemData)
        {
            m_itemData = (PadlockItemData)itemData;
            int i = 0;
            foreach (var item in Padlocks)
            {
                // Drum i takes PadlockPositions[i], so the saved list needs an entry for each
                // drum, in list order.
                item.SetupDrum(i, m_itemData.PadlockPositions[i], OnPadlockTurn);
                i++;
            }
        }
        else
        {
            // Without data, PadlockPositions stays null until GetItemData fills it.
            m_itemData = new PadlockItemData();
            m_itemData.PadLockCombination = new List<int>() { 1, 2, 3, 5 };
            int i = 0;
            foreach (var item in Padlocks)
            {
                item.SetupDrum(i, 0, OnPadlockTurn);
                i++;
            }
        }
    }
    public object GetItemData()
    {
        List<int> posDrums = new List<int>();
        foreach (var item in Padlocks)
        {
            posDrums.Add(item.m_currDrumPos);
        }

        // Snapshot of the drums in list order, replacing any earlier list.
        m_itemData.PadlockPositions = posDrums;

        return m_itemData;
    }

    /// <summary>
    /// The arguments are ignored and all drums are compared each time. Example: positions 1, 2, 3,
    /// 5 against the default combination 1, 2, 3, 5 give four matches.
    /// </summary>
    public void OnPadlockTurn(int padlock, int number)
    {
        int currCorrectResponses = 0;
        int index = 0;
        foreach (var item in Padlocks)
        {
            if (item.m_currDrumPos == m_itemData.PadLockCombination[index])
            {
                currCorrectResponses++;
            }
            index++;
        }

        // Solved only at exactly four matches, whatever the drum count.
        if (currCorrectResponses == 4)
        {
            foreach (var item in Padlocks)
            {
                item.DrumLocked = true;
            }
            // IsLocked is stored in the data returned by GetItemData.
            m_itemData.IsLocked = true;
            OnPuzzleReady.Play();
            OnPuzzleReadyCallback?.Invoke(m_itemId);
        }
    }


    public class PadlockItemData
    {
        public bool IsLocked;
        public List<int> PadLockCombination;
        public List<int> PadlockPositions;
    }
}
