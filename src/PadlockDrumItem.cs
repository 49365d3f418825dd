/*
 * One rotating number drum on a padlock, with ten positions 0 to 9 set 36 degrees apart. Each
 * click while unlocked advances the position, rotates the model and reports the drum's number and
 * new position to the callback set in SetupDrum.
 */
using System;
using UnityEngine;

public class PadlockDrumItem : Puzzle3DModelInteractuable, IFakeClick
{
    /// <summary>
    /// Reads and writes m_isEnabled; when it is true, clicks do not turn the drum.
    /// </summary>
    public bool DrumLocked { get { return m_isEnabled; } set { m_isEnabled = value; } }

    private Action<int, int> OnDrumTurnEvent;

    public int m_currDrumPos;
    private int m_drumNumber;

    public void SetupDrum(int drumNumber, int initDrumPos, Action<int , int> DrumTurnEvent)
    {
        OnDrumTurnEvent = DrumTurnEvent;
        m_currDrumPos = initDrumPos;
        m_drumNumber = drumNumber;

        float zDelta = transform.localEulerAngles.z;
        // Rotation is added to the model's current angle, so setup should run once per drum;
        // position 3 adds 108 degrees.
        zDelta += 36 * initDrumPos;
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, zDelta);
    }

    public override void OnMouseClick(MouseData data = null)
    {
        base.OnMouseClick();
        if(!DrumLocked)
        {
            // Wraps 9 back to 0.
            if (m_currDrumPos + 1 <= 9)
            {
                m_currDrumPos++;
            }
            else
            {
                m_currDrumPos = 0;
            }
            DrumTurn();
        }
        else
        {
            Debug.Log("drum locked");
        }
    }

    public void DrumTurn()
    {
        float zDelta = transform.localEulerAngles.z;
        // Always turns forward 36 degrees, so going from 9 to 0 completes a full 360.
        zDelta += 36;
        transform.localEulerAngles = new Vector3(transform.localEulerAngles.x, transform.localEulerAngles.y, zDelta);
        OnDrumTurnEvent?.Invoke(m_drumNumber, m_currDrumPos);
    }

}
