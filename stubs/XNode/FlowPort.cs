// Stand-in for the game's xNode fork: the value type of flow ports, which carry events and no data.
using System;

namespace XNode
{
    [Serializable]
    public class FlowPort
    {
    }
}
