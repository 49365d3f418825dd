/*
 * Runs a memory puzzle on the assigned buttons. A director packet starts it, each round highlights
 * a random sequence one entry longer than the last, and the player must press it back in order.
 * Presses reach OnButtonPressed through the callback given to each button in SetupButtons. A wrong
 * press fails the puzzle. Finishing the round when currentSequenceRepetition has reached
 * sequenceRepetitions completes it, and either outcome sends the return packet to the director.
 */
using System;
using System.Collections.Generic;
using FlowDirector.Nodes.ActorController;
using UnityEngine;

public class ActorEvent_SpendingMachine : SceneActorEvent
{
    [Tooltip("Cuantas veces se deberá ingresar una secuencia")]
    public int sequenceRepetitions = 5;

    private ActorSpendingMachine.Packet m_returnPacket;
    private bool puzzleActive;
    private List<int> m_currentSequence = new List<int>();
    private bool m_puzzleCompleted;
    public SpendingMachineButton[] spendingMachineButtons;
    public float timeBetweenHighLights = 1f;

    /// <summary>
    /// Next id handed out in SetupButtons. Starting from zero, each button's id equals its array
    /// index, which GenerateNextSequence and ShowNewSequenceAnim rely on when indexing
    /// spendingMachineButtons.
    /// </summary>
    private int m_buttonId = 0;
    private int currentSequenceRepetition = 0;
    private int m_currentSequenceIndex = 0;
    private int m_currentButtonCheckIndex = 0;
    private int currentShowIndex = 0;

    public override void OnDestroy()
    {
        base.OnDestroy();
        spendingMachineButtons = null;

        m_returnPacket = null;
        m_currentSequence = null;
    }

    void Start()
    {
        SetupButtons();
    }

    public void SetupButtons()
    {
        for (int i = 0; i < spendingMachineButtons.Length; i++)
        {
            var button = spendingMachineButtons[i];
            button.SetupButton(m_buttonId, OnButtonPressed);
            m_buttonId++;
        }

        // Glow on press is enabled only while a puzzle runs (StartNewPuzzle) and is turned off
        // again on reset or completion.
        ActivateGlowOnButtonPress(false);
    }


    private void ActivateGlowOnButtonPress(bool value)
    {
        foreach (var spendingMachineButton in spendingMachineButtons)
        {
            spendingMachineButton.canGlowOnPress = value;
        }
    }

    private void LockButtons(bool value)
    {
        foreach (var spendingMachineButton in spendingMachineButtons)
        {
            spendingMachineButton.locked = value;
        }
    }

    private void StartNewPuzzle()
    {
        Debug.Log("starting new puzzle");
        ResetPuzzle();
        ActivateGlowOnButtonPress(true);
        StartNewSequence();
    }

    private void OnButtonPressed(int id)
    {
        if (!puzzleActive)
        {
            return;
        }

        // Taken before the check: true when the press being checked is the last entry of the
        // current sequence, e.g. index 2 of a three-entry sequence.
        bool hasTheSequenceEnded = m_currentButtonCheckIndex == m_currentSequence.Count - 1;
        if (IsButtonCorrect(id))
        {
            if (hasTheSequenceEnded)
            {
                LockButtons(true);
                // Example with sequenceRepetitions 5: rounds have lengths 1 to 5. After the
                // length-5 round currentSequenceRepetition is 5, so the puzzle completes instead
                // of starting another round.
                if (currentSequenceRepetition < sequenceRepetitions)
                {
                    // Invoke calls by method name, so renaming StartNewSequence or
                    // ShowNewSequenceAnim breaks these delayed calls without a compile error;
                    // ResetPuzzle cancels both names.
                    Invoke("StartNewSequence", 1f);
                }
                else
                {
                    OnPuzzleCompleted();
                }
            }
            else
            {
                m_currentButtonCheckIndex++;
            }
        }
        else
        {
            OnPuzzleFailed();
        }
    }


    private void StartNewSequence()
    {
        LockButtons(true);
        // The round counter doubles as the sequence length, so it must be incremented before
        // GenerateNextSequence runs.
        currentSequenceRepetition++;
        m_currentButtonCheckIndex = 0;
        currentShowIndex = 0;
        m_currentSequence = GenerateNextSequence();

        ShowNewSequenceAnim();
    }


    private void ResetPuzzle()
    {
        Debug.Log("reset puzzle");
        m_currentButtonCheckIndex = 0;
        currentShowIndex = 0;
        currentSequenceRepetition = 0;

        ActivateGlowOnButtonPress(false);
        // Cancels pending highlight and round calls so a restart or failure does not keep playing
        // an old sequence.
        CancelInvoke("ShowNewSequenceAnim");
        CancelInvoke("StartNewSequence");
    }


    private void ShowWrongAnim()
    {
        foreach (var spendingMachineButton in spendingMachineButtons)
        {
            spendingMachineButton.PlayWrongAnim();
        }
    }

    private void ShowPuzzleCompletedAnim()
    {
        foreach (var spendingMachineButton in spendingMachineButtons)
        {
            spendingMachineButton.PlayCompletedAnim();
        }
    }

    private bool IsButtonCorrect(int id)
    {
        if (id == m_currentSequence[m_currentButtonCheckIndex])
        {
            return true;
        }

        return false;
    }

    private List<int> GenerateNextSequence()
    {
        List<int> newSequence = new List<int>();

        for (int i = 0; i < currentSequenceRepetition; i++)
        {
            int randomIndex = UnityEngine.Random.Range(0, spendingMachineButtons.Length);
            newSequence.Add(randomIndex);
        }

        return newSequence;
    }

    private void ShowNewSequenceAnim()
    {
        // Highlights one entry per call and reschedules itself every timeBetweenHighLights
        // seconds; the call after the last entry unlocks the buttons and resets the show index.
        // Example: three entries with 1 second spacing glow at 0, 1 and 2 seconds, and the buttons
        // unlock at 3.
        if (currentShowIndex < m_currentSequence.Count)
        {
            int id = m_currentSequence[currentShowIndex];
            spendingMachineButtons[id].PlayGlowAnim();
            Invoke("ShowNewSequenceAnim", timeBetweenHighLights);
            currentShowIndex++;
        }
        else
        {
            LockButtons(false);
            currentShowIndex = 0;
        }
    }

    private void OnPuzzleCompleted()
    {
        ShowPuzzleCompletedAnim();
        m_puzzleCompleted = true;
        ActivateGlowOnButtonPress(false);
        SendReturnPackage();
    }

    private void OnPuzzleFailed()
    {
        ResetPuzzle();
        ShowWrongAnim();
        m_puzzleCompleted = false;
        SendReturnPackage();
    }


    public override void EventFromDirector(object payload)
    {
        var packet = payload as ActorSpendingMachine.Packet;

        if (packet != null)
        {
            // A fresh return packet per start keeps only the starting node's id, which the node
            // compares with its uid to accept the reply.
            m_returnPacket = new ActorSpendingMachine.Packet();
            m_returnPacket.nodeID = packet.nodeID;
            puzzleActive = true;
            StartNewPuzzle();
        }
    }


    /// <summary>
    /// Clears puzzleActive before sending, so button presses are ignored until the director starts
    /// the puzzle again.
    /// </summary>
    private void SendReturnPackage()
    {
        puzzleActive = false;
        m_returnPacket.completed = m_puzzleCompleted;
        SendEvent(m_returnPacket);
    }
}
