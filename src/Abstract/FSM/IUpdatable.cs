/*
 * Contract for any object that exposes a parameterless, void Update call.
 */
namespace Abstract.FSM
{
    public interface IUpdatable
    {
        void Update();
    }
}
