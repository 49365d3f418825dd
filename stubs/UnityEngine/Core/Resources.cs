// Stand-in for Unity's Resources: every live object (inactive, prefabs and scriptable objects included); nothing to unload.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Resources
    {
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            var result = new List<Object>();
            foreach (var o in Object.LiveObjects())
            {
                if (type.IsInstanceOfType(o))
                {
                    result.Add(o);
                }
            }
            return result.ToArray();
        }

        // Nothing is held apart from live objects, so the operation is done at once.
        public static AsyncOperation UnloadUnusedAssets()
        {
            var operation = new AsyncOperation();
            operation.Complete();
            return operation;
        }
    }
}
