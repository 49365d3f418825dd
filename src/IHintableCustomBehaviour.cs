/// <summary>
/// Custom hooks that run before and after a hintable's action, with setup receiving the hintable
/// and an initialized flag.
/// </summary>
public interface IHintableCustomBehaviour
{
    void TriggerAfterAction();

    void TriggerBeforeAction();

    void Setup(HintableBehaviour hintable, bool initialized);
}
