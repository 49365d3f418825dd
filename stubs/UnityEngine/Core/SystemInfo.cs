// Stand-in for Unity's SystemInfo: the memory this process may use, in megabytes.
using System;

namespace UnityEngine
{
    public static class SystemInfo
    {
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
    }
}
