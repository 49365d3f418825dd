// Stand-in for LeanTween's LeanTweenType: the easing curves (and the ping-pong loop kind) the game picks.
public enum LeanTweenType
{
    linear,
    easeOutQuad,
    easeInCubic,
    easeInOutCubic,
    easeInSine,
    easeOutBack,
    easeInOutBack,
    pingPong
}
