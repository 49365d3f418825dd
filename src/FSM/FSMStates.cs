/*
 * States of a capture, poster and print flow, numbered 0 to 7.
 */
namespace FSM
{

    
    public enum FSMStates
    {
        /// <summary>
        /// Set to -1 so it differs from every real state; default(FSMStates) is InitState, not
        /// None.
        /// </summary>
        None            = -1,
        InitState       = 0,
        IdleState       = 1,
        GettingReady    = 2,
        CountDown       = 3,
        CreatingPoster  = 4,
        Result          = 5,
        CaptureState    = 6,
        PrintState      = 7
    }
}
