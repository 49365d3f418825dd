/*
 * Musical panel puzzle that is solved by pressing interactables in a set order. KeyList keeps a
 * sliding window of the last N presses, where N is the combination length. After each press it
 * compares the window position by position with the combination, oldest press first. A full match
 * runs the callback given to KeyList. Here that callback marks the buttons as solved and reports
 * the puzzle ready. MusicPanelActor reuses the same KeyList.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static PuzzlePanelMusical;

public class PuzzlePanelMusical : HintablePuzzleBehaviour
{
    [SerializeField] List<string> correctKeyCombination;
    private KeyList m_keyList;

    public override void Start()
    {
        base.Start();

        // Each interactable press forwards its ID as the key, so combination entries must equal
        // interactable IDs.
        m_keyList = new KeyList(correctKeyCombination, OnKeyListOk);
    }

    public override void ModelInteractableOnPress(string interactableId)
    {
        m_keyList.AddKey(interactableId);
    }

    /// <summary>
    /// The key history is not reset here, only in DisablePuzzle.
    /// </summary>
    private void OnKeyListOk()
    {
        foreach (PuzzleInteractables buttons in PuzzleSceneInteractables)
        {
            // Every interactable must be a MusicPannelPuzzleInteractuableButton, or the cast
            // throws InvalidCastException.
            MusicPannelPuzzleInteractuableButton button = (MusicPannelPuzzleInteractuableButton)buttons.InteractableBehaviour;
            button.SetPuzzleReady();
        }

        OnPuzzleReady(true);
    }

    /// <summary>
    /// Tracks recent key presses against a fixed combination and calls a callback on a match.
    /// </summary>
    public class KeyList
    {
        private List<string> m_correctKeyCombination;
        /// <summary>
        /// Holds at most m_keyListSize keys, oldest at the front.
        /// </summary>
        public Queue<string> Keys = new Queue<string>();
        private int m_keyListSize;
        /// <summary>
        /// Counts presses until the window is full. Once it reaches the size, each press slides the
        /// window, and it is not incremented after a match.
        /// </summary>
        private int m_keyListIndex;
        private Action m_onCorrectKeyCombinationCallback;

        /// <summary>
        /// Clears the combination list itself, which is the caller's own list instance.
        /// </summary>
        public void Destroy()
        {
            Keys?.Clear();
            Keys = null;

            m_correctKeyCombination?.Clear();
            m_correctKeyCombination = null;
            m_onCorrectKeyCombinationCallback = null;
        }

        public KeyList(List<string> keyCombination, Action onCorrectKeyCombination)
        {
            // The list is stored by reference, not copied. The size is fixed here, so items added
            // to the list later are not checked.
            m_correctKeyCombination = keyCombination;
            m_keyListSize = keyCombination.Count;
            m_onCorrectKeyCombinationCallback = onCorrectKeyCombination;
        }

        public void Reset()
        {
            Keys = new Queue<string>();
            m_keyListIndex = 0;
        }

        public void AddKey(string key)
        {
            // While filling, the key is appended. With an empty combination the size is 0, so the
            // else branch dequeues from an empty queue and throws InvalidOperationException.
            if (m_keyListIndex <= m_keyListSize - 1)
            {
                Keys.Enqueue(key);
            }
            else
            {
                // Window full: the oldest key is dropped. Example with combination A,B,C: presses
                // X,A,B fill [X,A,B], then C makes [A,B,C].
                Keys.Dequeue();
                Keys.Enqueue(key);
            }

            int numCorrect = 0;
            for (int i = 0; i < m_keyListSize; i++)
            {
                if (i >= Keys.Count) break;
                // ToArray returns the queue in order from oldest to newest, matching combination
                // index i.
                var key2 = Keys.ToArray()[i];
                var key1 = m_correctKeyCombination[i];
                if (key2 == key1)
                {
                    numCorrect ++;
                }
            }

            // Reaching the size means the window is full and matches in every position, as in
            // [A,B,C] against A,B,C.
            if (numCorrect >= m_keyListSize)
            {
                m_onCorrectKeyCombinationCallback?.Invoke();
            }
            else
            {
                m_keyListIndex++;
            }
        }
    }

    /// <summary>
    /// The key history is cleared so presses made before disabling cannot complete the combination
    /// later.
    /// </summary>
    public override void DisablePuzzle()
    {
        base.DisablePuzzle();
        m_keyList.Reset();
    }
}
