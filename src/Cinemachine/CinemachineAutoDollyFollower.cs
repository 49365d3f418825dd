/*
 * Moves a dolly cart along its path so that the virtual camera stays about m_DistanceToFollow from
 * its look-at target. At the Body stage, UpdateCalculatedTargetPosition decides whether the
 * current distance is out of tolerance. If it is, it searches the rail forward and/or backward
 * from the cart for the nearest point at the wanted distance and stores it in
 * m_TargetDollyPosition. UpdateCameraPosition then moves the cart halfway toward that stored
 * position each callback. Because the target is kept between frames, the cart keeps converging
 * even on frames when no new search runs.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Cinemachine
{
    /// <summary>
    /// An add-on module for Cinemachine Virtual Camera that tracks the target by moving
    /// it on a dolly track.
    /// </summary>
    [SaveDuringPlay]
    [ExecuteAlways]
    [DocumentationSortingAttribute(DocumentationSortingAttribute.Level.UserRef)]
    [AddComponentMenu("")] // Hide in menu
    public class CinemachineAutoDollyFollower : CinemachineExtension
    {
        /// <summary>
        /// Tolerance band around m_DistanceToFollow. With a follow distance of 5, any camera
        /// distance from 4.99 to 5.01 causes no new search.
        /// </summary>
        private float m_PositionErrorDelta = 0.01f;
        /// <summary>
        /// Orientes the camera according to the target position relative to the CinemachineDollyCart
        /// </summary>
        public CinemachineDollyCart m_DollyCart;
        /// <summary>
        /// Distance to follow with the CinemachineDollyCart
        /// </summary>
        public float m_DistanceToFollow;
        /// <summary>
        /// Distance on the rail to jump from current position to new position
        /// </summary>
        public float m_DistanceToJump;
        /// <summary>
        /// Current dolly speed.
        /// If negative, CinemachineDollyCart changes won't affect on target position.
        /// </summary>
        private float m_DollySpeed = -1f;
        /// <summary>
        /// A negative value means no target sample has been recorded yet. UpdateDollySpeed uses it
        /// to skip the speed estimate on its first call.
        /// </summary>
        private float m_LastTargetPositionTimeMark = -1f;
        /// <summary>
        /// Temporal variable to contain next best dolly cart position on rail
        /// </summary>
        private float m_TargetDollyPosition;
        /// <summary>
        /// Max dolly speed
        /// </summary>
        private float m_TargetSpeed;
        /// <summary>
        /// Maximum target speed to evaluate instead of standard m_DollySpeed
        /// </summary>
        public float m_MaxTargetSpeed;

        /// <summary>
        /// Target position to calculate Time Delta Scale based on new position
        /// </summary>
        private Vector3 m_LastTargetPosition;

        /// <summary>
        /// Int with a -1..1 range. 0 searches both directions. -1 lets the cart move only back
        /// toward the target's closest rail point. 1 lets it move only forward.
        /// </summary>
        [SerializeField, Range(-1f, 1f)]
        int m_priority = default;

        protected override void PostPipelineStageCallback(
            CinemachineVirtualCameraBase vcam, 
            CinemachineCore.Stage stage, 
            ref CameraState state, 
            float deltaTime )
        {
            // A shot quality of 0 skips the whole update and leaves the cart where it is.
            // CinemachineColliderTrigger writes this value when its target is outside the volume.
            if (stage == CinemachineCore.Stage.Body)
            {
                if (state.ShotQuality == 0)
                    return;

                UpdateCalculatedTargetPosition(vcam, state);

                UpdateCameraPosition(vcam, deltaTime);
            }
        }

        private void UpdateCalculatedTargetPosition(CinemachineVirtualCameraBase vcam, CameraState state)
        {
            
            // Get reference LookAt
            Vector3 targetPosition = state.ReferenceLookAt;

            // Uses the camera's raw position from the previous state, so the test reflects where
            // the cart put the camera last time.
            float distanceToTarget = Vector3.Distance(targetPosition, vcam.State.RawPosition);

            if ((distanceToTarget < m_DistanceToFollow - m_PositionErrorDelta)
                ||
                distanceToTarget > m_DistanceToFollow + m_PositionErrorDelta)
            {
                float distance = m_DollyCart.m_Path.PathLength;
                // Init deltaMovement
                float deltaMovement = 0f;
                // Current target dolly cart position
                float targetPos = 0f;

                deltaMovement = 0.01f;
                // An x below 0 marks a direction as having no usable result. Both directions start
                // as failed until a search fills them in.
                Vector2 forward = new Vector2(-0.1f, -0.1f);
                Vector2 backward = new Vector2(-0.1f, -0.1f);

                if (m_priority > 0 || m_priority < 0)
                {
                    // The closest rail point to the target arrives in path native units. It is
                    // converted into the cart's own units so it can be compared with m_Position.
                    float posA = m_DollyCart.m_Path.FindClosestPoint(targetPosition, 0, -1, 10);
                    posA = m_DollyCart.m_Path.FromPathNativeUnits(
                        posA, m_DollyCart.m_PositionUnits);

                    if (m_priority < 0)
                    {
                        // With negative priority, a cart already past the closest point is snapped
                        // back onto it and searched only backward.
                        if (m_DollyCart.m_Position > posA)
                        {
                            m_DollyCart.m_Position = posA;
                            backward = CalculateBestPositionOnRail(false, deltaMovement, m_DistanceToFollow, targetPosition);
                        }
                        else
                        {
                            forward = CalculateBestPositionOnRail(true, deltaMovement, m_DistanceToFollow, targetPosition);
                            backward = CalculateBestPositionOnRail(false, deltaMovement, m_DistanceToFollow, targetPosition);
                        }
                    }
                    else
                    {
                        // Positive priority mirrors the negative case: a cart behind the closest
                        // point is snapped forward and searched only forward.
                        if (m_DollyCart.m_Position < posA)
                        {
                            m_DollyCart.m_Position = posA;
                            forward = CalculateBestPositionOnRail(true, deltaMovement, m_DistanceToFollow, targetPosition);
                        }
                        else
                        {
                            forward = CalculateBestPositionOnRail(true, deltaMovement, m_DistanceToFollow, targetPosition);
                            backward = CalculateBestPositionOnRail(false, deltaMovement, m_DistanceToFollow, targetPosition);
                        }
                    }
                    
                }
                else
                {
                    forward = CalculateBestPositionOnRail(true, deltaMovement, m_DistanceToFollow, targetPosition);
                    backward = CalculateBestPositionOnRail(false, deltaMovement, m_DistanceToFollow, targetPosition);
                }


                // Picks the destination from the two candidates. If neither succeeds, the cart
                // stays put. If one fails, the other is used. If both succeed, the one whose rail
                // point is nearer to the target (smaller x) wins.
                if (forward.x < 0 && backward.x < 0)
                {
                    targetPos = m_DollyCart.m_Position;
                }
                else if (forward.x < 0)
                {
                    targetPos = backward.y;
                }
                else if (backward.x < 0)
                {
                    targetPos = forward.y;
                }
                else
                {
                    targetPos = backward.x < forward.x ? backward.y : forward.y;
                }

                // Assign target position
                m_TargetDollyPosition = targetPos;
            }
        }

        /// <summary>
        /// Greedy local search from the cart's current position. It steps deltaMovement at a time
        /// in distance units and measures the error |distance to target - distanceToTarget|. It
        /// keeps stepping while the error does not grow and stops at the first increase or at
        /// either end of the path. It returns (distance, position) of the best step, or (-1, -1)
        /// when the inputs are not positive or no step beat the starting error. Example: if the
        /// error is 1 at the start and 1.01 after one step, the step is rejected and the result is
        /// (-1, -1).
        /// </summary>
        private Vector2 CalculateBestPositionOnRail(
            bool forward,
            float deltaMovement,
            float distanceToTarget, 
            Vector3 targetPosition)
        {
            if (distanceToTarget <= 0 || deltaMovement <= 0)
            {
                return new Vector2(-1f, -1f);
            }

            float posReference = -1f;
            float distanceReference = float.PositiveInfinity;
            float bestLocalError = float.PositiveInfinity;

            float iterationFraction = m_DollyCart.m_Position;

            float iterationDirection = forward ? 1 : -1;

            float reference_error = Mathf.Abs(
                        Vector3.Distance(m_DollyCart.m_Path.EvaluatePositionAtUnit(iterationFraction, CinemachinePathBase.PositionUnits.Distance),
                        targetPosition) - distanceToTarget);

            // The path length in distance units bounds the walk to [0, maxPos].
            float maxPos = m_DollyCart.m_Path.MaxUnit(CinemachinePathBase.PositionUnits.Distance);

            bool endLoop = false;
            while (endLoop == false)
            {
                iterationFraction += (deltaMovement * iterationDirection);
                
                if (iterationFraction <= maxPos && iterationFraction >= 0)
                {
                    float iterationDistance = Vector3.Distance(m_DollyCart.m_Path.EvaluatePositionAtUnit(iterationFraction,
                                                CinemachinePathBase.PositionUnits.Distance),
                                                  targetPosition);

                    float errorAbsolute = Mathf.Abs(iterationDistance - distanceToTarget);

                    // The first in-range step always passes this test against infinity. The search
                    // therefore ends only on the second step at the earliest, unless it leaves the
                    // path first.
                    if (errorAbsolute <= bestLocalError)
                    {
                        bestLocalError = errorAbsolute;
                        posReference = iterationFraction;
                        distanceReference = iterationDistance;
                    }
                    else
                    {
                        endLoop = true;
                    }
                }
                else
                {
                    endLoop = true;
                }
            }

            Vector2 result = new Vector2(-1f, -1f);

            // The best point is kept only if it is at least as good as staying where the cart
            // already is.
            if(bestLocalError != float.PositiveInfinity && distanceReference != float.PositiveInfinity && posReference != float.PositiveInfinity && bestLocalError <= reference_error)
            {
                result = new Vector2(distanceReference, posReference);
            }

            return result;
        }

        private void UpdateCameraPosition(CinemachineVirtualCameraBase vcam, float deltaTime)
        {
            // A fixed factor of 0.5 ignores deltaTime. A cart at 0 heading to 10 goes to 5, then
            // 7.5, then 8.75 on successive callbacks.
            float pos = Mathf.Lerp(m_DollyCart.m_Position, m_TargetDollyPosition, 0.5f);


            m_DollyCart.m_Position = pos;
        }

        /// <summary>
        /// Estimates the look-at target's speed from how far it moved since the previous call over
        /// the elapsed Time.time. It stores that speed in m_DollySpeed only when it exceeds
        /// m_MaxTargetSpeed.
        /// </summary>
        private void UpdateDollySpeed(CinemachineVirtualCameraBase vcam, CameraState state)
        {
            Vector3 targetPosition = vcam.LookAt.position;

            if (m_LastTargetPositionTimeMark >= 0f)
            {
                float deltaTime = Time.time - m_LastTargetPositionTimeMark;
                float computedSpeed = Vector3.Distance(m_LastTargetPosition, targetPosition) / deltaTime;

                if (computedSpeed <= m_MaxTargetSpeed)
                {
                }
                else
                {
                    // A NaN from 0/0 (no movement and no elapsed time) fails the <= test above and
                    // lands here. It is then replaced by 0.
                    if (float.IsNaN(computedSpeed))
                    {
                        m_DollySpeed = 0f;
                    }
                    else
                    {
                        m_DollySpeed = computedSpeed;
                    }
                }
            }

            // The sample is stored after the estimate, so each call compares against the previous
            // one.
            m_LastTargetPosition = targetPosition;
            m_LastTargetPositionTimeMark = Time.time;
        }
    }
}
