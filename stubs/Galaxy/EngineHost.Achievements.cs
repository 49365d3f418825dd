// Stand-in host part for the GOG Galaxy stand-in: a run can read the achievements stored so far.
using System.Collections.Generic;
using Galaxy.Api;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        public static IReadOnlyList<string> UnlockedAchievements
        {
            get { return IStats.Unlocked.AsReadOnly(); }
        }
    }
}
