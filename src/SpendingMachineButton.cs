/*
 * A puzzle button that reports its assigned id through a callback when clicked and exposes named
 * animator states for press, glow, wrong and completed feedback.
 */
using System;
using UnityEngine;

public class SpendingMachineButton : PuzzleModelInteractuable
{
    private Action<int> OnButtonPressed;
    private Action OnButtonHighlighted;
    public Animator m_anim;
    /// <summary>
    /// Stays -1 until SetupButton assigns the id passed to the callback.
    /// </summary>
    private int m_id = -1;
    [HideInInspector]
    public bool canGlowOnPress;
    [HideInInspector]
    public bool locked = false;

    public void SetupButton(int id, Action<int> ButtonPressed)
    {
        m_id = id;
        OnButtonPressed = ButtonPressed;
    }

    public void PlayPressAnim()
    {
        if (canGlowOnPress)
        {
            // Every Play call restarts its state at time 0, so repeated presses replay from the
            // start.
            m_anim.Play("ButtonPress", 0, 0.0f);
        }
        else
        {
            m_anim.Play("ButtonPressNoGlow", 0, 0.0f);
        }
    }
    public void PlayGlowAnim()
    {
        m_anim.Play("ButtonGlow", 0, 0.0f);
    }
    public void PlayWrongAnim()
    {
        m_anim.Play("ButtonWrong", 0, 0.0f);
    }
    public void PlayCompletedAnim()
    {
        m_anim.Play("ButtonCompleted", 0, 0.0f);
    }
    public override void MouseUpAsButton()
    {
        // A locked button skips both the animation and the callback.
        if (locked)
            return;
        PlayPressAnim();
        OnButtonPressed?.Invoke(m_id);
    }

}
