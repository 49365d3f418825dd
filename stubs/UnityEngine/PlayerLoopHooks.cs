// Stand-in for Unity's player loop: the points of a frame at which the other stand-ins do their work.
using System;

namespace UnityEngine
{
    internal static class PlayerLoopHooks
    {
        // start of a frame, before any script message (input: this frame's presses become current)
        internal static Action EarlyUpdate;
        // once per fixed step, after the scripts' FixedUpdate (physics: bodies move, triggers and collisions are sent)
        internal static Action FixedUpdate;
        // after the scripts' Update and the coroutines resumed after it (animators, tweens, audio, video, navigation)
        internal static Action Update;
        // after the scripts' LateUpdate
        internal static Action LateUpdate;
        // last thing of a frame, after end-of-frame coroutines and pending Destroy calls (input: one-frame presses cleared)
        internal static Action EndOfFrame;
        // EngineHost.Reset: every stand-in drops what it holds
        internal static Action Reset;
    }
}
