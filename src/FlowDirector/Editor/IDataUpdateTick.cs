/*
 * Contract exposing one parameterless Update call for data refreshed each tick.
 */
namespace FlowDirector.Editor
{
    public interface IDataUpdateTick
    {
        void Update();
    }
}
