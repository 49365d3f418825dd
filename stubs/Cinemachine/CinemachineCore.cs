// Stand-in for Cinemachine's CinemachineCore: the pipeline stages, and the registry of enabled cameras and brains that the frame loop updates.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public sealed class CinemachineCore
    {
        // The points of a virtual camera's pipeline at which extensions are called, in this order.
        public enum Stage
        {
            Body,
            Aim,
            Noise
        }

        static readonly List<CinemachineVirtualCameraBase> s_Cameras = new List<CinemachineVirtualCameraBase>();
        static readonly List<CinemachineBrain> s_Brains = new List<CinemachineBrain>();
        static int s_ActivationCount;
        static int s_UpdateCount;
        static bool s_Hooked;

        static void Hook()
        {
            if (s_Hooked)
                return;
            s_Hooked = true;
            PlayerLoopHooks.LateUpdate += UpdateBrains;
            PlayerLoopHooks.Reset += () =>
            {
                s_Cameras.Clear();
                s_Brains.Clear();
                s_ActivationCount = 0;
            };
        }

        internal static void AddCamera(CinemachineVirtualCameraBase vcam)
        {
            Hook();
            s_Cameras.Remove(vcam);
            s_Cameras.Add(vcam);
            vcam.ActivationIndex = ++s_ActivationCount;
        }

        internal static void RemoveCamera(CinemachineVirtualCameraBase vcam)
        {
            s_Cameras.Remove(vcam);
        }

        internal static void AddBrain(CinemachineBrain brain)
        {
            Hook();
            if (!s_Brains.Contains(brain))
                s_Brains.Add(brain);
        }

        internal static void RemoveBrain(CinemachineBrain brain)
        {
            s_Brains.Remove(brain);
        }

        // The enabled top-level camera with the highest priority; on a tie the one enabled last.
        internal static CinemachineVirtualCameraBase TopCamera()
        {
            CinemachineVirtualCameraBase best = null;
            foreach (var vcam in s_Cameras)
            {
                if (vcam == null || !vcam.isActiveAndEnabled || vcam.ParentCamera != null)
                    continue;
                if (best == null || vcam.Priority > best.Priority
                    || (vcam.Priority == best.Priority && vcam.ActivationIndex > best.ActivationIndex))
                    best = vcam;
            }
            return best;
        }

        // Once per frame, after the scripts' LateUpdate: every enabled top-level camera runs its pipeline,
        // then each brain moves to its live camera.
        static void UpdateBrains()
        {
            s_UpdateCount++;
            foreach (var brain in s_Brains.ToArray())
            {
                if (brain == null || !brain.isActiveAndEnabled)
                    continue;
                float deltaTime = brain.m_IgnoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
                foreach (var vcam in s_Cameras.ToArray())
                {
                    if (vcam != null && vcam.isActiveAndEnabled && vcam.ParentCamera == null)
                        vcam.UpdateCameraStateOnce(s_UpdateCount, deltaTime);
                }
                brain.MoveToLiveCamera();
            }
        }
    }
}
