/// <summary>
/// Event names for transitions, covering connection, capture, poster creation, retake, idle and
/// reset.
/// </summary>
public enum FSMEvents
{
    OSCConnected,
    CaptureScreenshot,
    GetReady,
    StartCapture,
    PhotoAccepted,
    CreatingPhoto,
    PosterCreated,
    FinalPosterCreated,
    GoToIdle,
    Retake,
    Reset
}
