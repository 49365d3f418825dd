// Stand-in for the Unity editor's AssetDatabase: assets are looked up by path in a registry the host fills.
using System.Collections.Generic;
using UnityEngine;

namespace UnityEditor
{
    public static class AssetDatabase
    {
        private static readonly Dictionary<string, Object> s_Assets = new Dictionary<string, Object>();
        private static bool s_Hooked;

        internal static void Register(string path, Object asset)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                PlayerLoopHooks.Reset += () => s_Assets.Clear();
            }
            s_Assets[path] = asset;
        }

        public static T LoadAssetAtPath<T>(string assetPath) where T : Object
        {
            return s_Assets.TryGetValue(assetPath, out Object asset) ? asset as T : null;
        }
    }
}

namespace UnityEngine
{
    public static partial class EngineHost
    {
        // The editor's host part: an asset saved in the project at that path.
        public static void RegisterAssetAtPath(string path, Object asset)
        {
            UnityEditor.AssetDatabase.Register(path, asset);
        }
    }
}
