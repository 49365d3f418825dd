/*
 * A two-state plug that switches between Idle and Blocking by setting plugState and playing the
 * matching Animator state on layer 0. OnDesiredState reports whether the current state equals
 * desiredState, which defaults to Blocking.
 */
using UnityEngine;

public class PipePlug : PuzzleModelInteractuable
{
    public enum PlugState
    {
        Idle,
        Blocking,
    }

    public Animator m_anim;

    public PlugState plugState;

    public PlugState desiredState = PlugState.Blocking;

	/// <summary>
	/// Toggles the state: Idle becomes Blocking and Blocking becomes Idle, going through SetState
	/// so the animation always matches.
	/// </summary>
	public void UpdateState()
    {
        Debug.Log("update state");
        if (plugState == PlugState.Idle)
        {
            Debug.Log("current state idle... changing to blocking");
            SetState(PlugState.Blocking);
        }
        else if (plugState == PlugState.Blocking)
        {
            Debug.Log("current state blocking... changing to idle");
            SetState(PlugState.Idle);
        }
    }

    public bool OnDesiredState()
    {
        if (plugState == this.desiredState)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// normalizedAnimTime is where the clip starts, from 0 to 1, so 0.5 starts the state halfway
    /// through; the default 0 starts from the beginning.
    /// </summary>
    public void SetState(PlugState state, float normalizedAnimTime = 0f)
    {
        if (state == PlugState.Idle)
        {
            Debug.Log("set state idle");
            this.plugState = PlugState.Idle;
            this.m_anim.Play("PipePlugIdle", 0, normalizedAnimTime);
        }
        else if (state == PlugState.Blocking)
        {
            Debug.Log("set state blocking");
            this.plugState = PlugState.Blocking;
            this.m_anim.Play("PipePlugBlock", 0, normalizedAnimTime);
        }
    }
}
