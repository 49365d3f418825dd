// Stand-in for Steamworks.NET's user stats, friends and callbacks: achievements are set and stored in memory while a SteamManager lives; stored ones are reported to the callbacks on the next frame.
using System.Collections.Generic;
using UnityEngine;

namespace Steamworks
{
    /// <summary>
    /// Unlike the Steamworks.NET struct, this one has no fields, so a handler cannot learn which
    /// achievement was stored.
    /// </summary>
    public struct UserAchievementStored_t
    {
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        internal static readonly List<Callback<T>> Registered = new List<Callback<T>>();
        private static bool s_Hooked;

        private readonly DispatchDelegate m_Func;

        private Callback(DispatchDelegate func)
        {
            m_Func = func;
        }

        public static Callback<T> Create(DispatchDelegate func)
        {
            if (!s_Hooked)
            {
                s_Hooked = true;
                PlayerLoopHooks.Reset += () => Registered.Clear();
            }
            Callback<T> callback = new Callback<T>(func);
            Registered.Add(callback);
            return callback;
        }

        internal static void Dispatch(T param)
        {
            foreach (Callback<T> callback in Registered.ToArray())
            {
                callback.m_Func(param);
            }
        }
    }

    public static class SteamUserStats
    {
        private static readonly HashSet<string> s_Achieved = new HashSet<string>();
        private static readonly HashSet<string> s_Stored = new HashSet<string>();
        private static int s_PendingStores;
        private static bool s_Hooked;

        private static void Hook()
        {
            if (s_Hooked)
            {
                return;
            }
            s_Hooked = true;
            PlayerLoopHooks.Update += RunCallbacks;
            PlayerLoopHooks.Reset += () =>
            {
                s_Achieved.Clear();
                s_Stored.Clear();
                s_PendingStores = 0;
            };
        }

        /// <summary>
        /// This stub accepts any name, while Steam returns false for a name that is not defined as
        /// one of the game's achievements.
        /// </summary>
        public static bool SetAchievement(string pchName)
        {
            if (!SteamManager.Initialized)
            {
                return false;
            }
            Hook();
            s_Achieved.Add(pchName);
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            pbAchieved = SteamManager.Initialized && s_Achieved.Contains(pchName);
            return SteamManager.Initialized;
        }

        public static bool ClearAchievement(string pchName)
        {
            if (!SteamManager.Initialized)
            {
                return false;
            }
            s_Achieved.Remove(pchName);
            return true;
        }

        // Uploads what was set; each newly stored achievement is reported on the next frame.
        public static bool StoreStats()
        {
            if (!SteamManager.Initialized)
            {
                return false;
            }
            Hook();
            foreach (string name in s_Achieved)
            {
                if (s_Stored.Add(name))
                {
                    s_PendingStores++;
                }
            }
            return true;
        }

        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!SteamManager.Initialized)
            {
                return false;
            }
            if (bAchievementsToo)
            {
                s_Achieved.Clear();
                s_Stored.Clear();
            }
            return true;
        }

        private static void RunCallbacks()
        {
            int stores = s_PendingStores;
            s_PendingStores = 0;
            for (int i = 0; i < stores; i++)
            {
                Callback<UserAchievementStored_t>.Dispatch(new UserAchievementStored_t());
            }
        }
    }

    public static class SteamFriends
    {
        // The signed-in user's display name; no Steam account is signed in here.
        public static string GetPersonaName()
        {
            return "Player";
        }
    }
}
