// Stand-in for the GOG Galaxy SDK's stats: achievements are set and stored in memory, and the registered listeners are answered on the next frame; there is no sign-in.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Galaxy.Api
{
    public sealed class GalaxyID
    {
        private readonly ulong m_Id;

        internal GalaxyID(ulong id)
        {
            m_Id = id;
        }

        public override string ToString()
        {
            return m_Id.ToString();
        }
    }

    public static class GalaxyInstance
    {
        public class Error : Exception
        {
            internal Error(string message) : base(message)
            {
            }
        }

        private static readonly IStats s_Stats = new IStats();

        public static IStats Stats()
        {
            return s_Stats;
        }
    }

    public sealed class IStats
    {
        internal static readonly GalaxyID LocalUser = new GalaxyID(1);

        internal static readonly List<IUserStatsAndAchievementsRetrieveListener> RetrieveListeners = new List<IUserStatsAndAchievementsRetrieveListener>();
        internal static readonly List<IStatsAndAchievementsStoreListener> StoreListeners = new List<IStatsAndAchievementsStoreListener>();
        internal static readonly List<GlobalAchievementChangeListener> ChangeListeners = new List<GlobalAchievementChangeListener>();

        // Stored (unlocked) achievements in the order they were stored.
        internal static readonly List<string> Unlocked = new List<string>();
        private static readonly List<string> s_Set = new List<string>();
        private static readonly List<Action> s_Answers = new List<Action>();
        private static bool s_Hooked;

        internal IStats()
        {
        }

        internal static void Hook()
        {
            if (s_Hooked)
            {
                return;
            }
            s_Hooked = true;
            // Answers queued by Later run on the next PlayerLoopHooks update in this stub, whereas
            // the Galaxy SDK delivers listener callbacks only from inside
            // GalaxyInstance.ProcessData, which the game itself has to call.
            PlayerLoopHooks.Update += Answer;
            PlayerLoopHooks.Reset += () =>
            {
                RetrieveListeners.Clear();
                StoreListeners.Clear();
                ChangeListeners.Clear();
                Unlocked.Clear();
                s_Set.Clear();
                s_Answers.Clear();
            };
        }

        public void RequestUserStatsAndAchievements()
        {
            // A retrieve request always succeeds in this stub and
            // OnUserStatsAndAchievementsRetrieveFailure is never called, while the SDK reports
            // failures, such as a lost connection, through that callback.
            Later(() =>
            {
                foreach (IUserStatsAndAchievementsRetrieveListener listener in RetrieveListeners.ToArray())
                {
                    listener.OnUserStatsAndAchievementsRetrieveSuccess(LocalUser);
                }
            });
        }

        public void SetAchievement(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new GalaxyInstance.Error("Achievement name is empty");
            }
            if (!s_Set.Contains(name))
            {
                s_Set.Add(name);
            }
        }

        // Stores what was set: achievements set since the last store become unlocked.
        public void StoreStatsAndAchievements()
        {
            List<string> newlyUnlocked = new List<string>();
            foreach (string name in s_Set)
            {
                if (!Unlocked.Contains(name))
                {
                    Unlocked.Add(name);
                    newlyUnlocked.Add(name);
                }
            }
            Later(() =>
            {
                // A store likewise always succeeds here and OnUserStatsAndAchievementsStoreFailure
                // is never called, while the SDK calls it when the store fails.
                foreach (IStatsAndAchievementsStoreListener listener in StoreListeners.ToArray())
                {
                    listener.OnUserStatsAndAchievementsStoreSuccess();
                }
                foreach (string name in newlyUnlocked)
                {
                    foreach (GlobalAchievementChangeListener listener in ChangeListeners.ToArray())
                    {
                        listener.OnAchievementUnlocked(name);
                    }
                }
            });
        }

        public void ResetStatsAndAchievements()
        {
            s_Set.Clear();
            Unlocked.Clear();
        }

        private static void Later(Action answer)
        {
            Hook();
            s_Answers.Add(answer);
        }

        private static void Answer()
        {
            Action[] answers = s_Answers.ToArray();
            s_Answers.Clear();
            foreach (Action answer in answers)
            {
                answer();
            }
        }
    }

    public abstract class IUserStatsAndAchievementsRetrieveListener : IDisposable
    {
        public enum FailureReason
        {
            FAILURE_REASON_UNDEFINED,
            FAILURE_REASON_CONNECTION_FAILURE
        }

        public abstract void OnUserStatsAndAchievementsRetrieveSuccess(GalaxyID userID);

        public abstract void OnUserStatsAndAchievementsRetrieveFailure(GalaxyID userID, FailureReason failureReason);

        public virtual void Dispose()
        {
        }
    }

    public abstract class IStatsAndAchievementsStoreListener : IDisposable
    {
        public enum FailureReason
        {
            FAILURE_REASON_UNDEFINED,
            FAILURE_REASON_CONNECTION_FAILURE
        }

        public abstract void OnUserStatsAndAchievementsStoreSuccess();

        public abstract void OnUserStatsAndAchievementsStoreFailure(FailureReason failureReason);

        public virtual void Dispose()
        {
        }
    }

    // The Global listeners register themselves when made and unregister when disposed.
    public abstract class GlobalUserStatsAndAchievementsRetrieveListener : IUserStatsAndAchievementsRetrieveListener
    {
        protected GlobalUserStatsAndAchievementsRetrieveListener()
        {
            IStats.Hook();
            IStats.RetrieveListeners.Add(this);
        }

        public override void Dispose()
        {
            IStats.RetrieveListeners.Remove(this);
        }
    }

    public abstract class GlobalStatsAndAchievementsStoreListener : IStatsAndAchievementsStoreListener
    {
        protected GlobalStatsAndAchievementsStoreListener()
        {
            IStats.Hook();
            IStats.StoreListeners.Add(this);
        }

        public override void Dispose()
        {
            IStats.StoreListeners.Remove(this);
        }
    }

    public abstract class GlobalAchievementChangeListener : IDisposable
    {
        protected GlobalAchievementChangeListener()
        {
            IStats.Hook();
            IStats.ChangeListeners.Add(this);
        }

        public abstract void OnAchievementUnlocked(string name);

        public virtual void Dispose()
        {
            IStats.ChangeListeners.Remove(this);
        }
    }
}
