/*
 * Turns a target-in-volume test into the camera's shot quality at the Body stage. The value is 1
 * when the look-at point is inside the assigned collider or compound volume and 0 otherwise. A
 * plain collider takes precedence over the compound one. With neither assigned, the quality is
 * always 0, and extensions that check for a quality of 0, such as CinemachineAutoDollyFollower,
 * then skip their work.
 */
using UnityEngine;
using System;

namespace Cinemachine
{
    [AddComponentMenu("")] // Don't display in add component menu
    [DocumentationSortingAttribute(DocumentationSortingAttribute.Level.UserRef)]
    [ExecuteAlways]
    [SaveDuringPlay]
    public class CinemachineColliderTrigger : CinemachineExtension
    {
        public Collider collider;
        public CinemachineColliderCompoundBox compoundCollider;
        
        private void OnValidate()
        { 
        }

        protected override void PostPipelineStageCallback(
            CinemachineVirtualCameraBase vcam,
            CinemachineCore.Stage stage, ref CameraState state, float deltaTime)
        {
            if (stage == CinemachineCore.Stage.Body)
            {
                bool isInside = false;

                Vector3 targetPos = state.ReferenceLookAt;

                if (collider != null)
                {
                    // A BoxCollider is tested exactly; any other collider by its bounds.
                    isInside = collider is BoxCollider box ? IsInsideBoxCollider(targetPos, box) : collider.bounds.Contains(targetPos);
                }
                else if (compoundCollider != null)
                {
                    isInside = compoundCollider.Contains(targetPos);
                }
                // if target is inside collider, set quality to one
                state.ShotQuality = (isInside) ? 1f : 0f;
            }
        }

        /// <summary>
        /// Moves the point into the box's local space, which takes the transform's position,
        /// rotation and scale into account. It subtracts the box centre and then compares each axis
        /// against half the size. The inequalities are strict, so a point exactly on a face counts
        /// as outside. With a size of 2 and a centre of 0, local x = 1 is outside.
        /// </summary>
        public bool IsInsideBoxCollider(Vector3 p_Point, BoxCollider p_Box)
        {
            p_Point = p_Box.transform.InverseTransformPoint(p_Point) - p_Box.center;

            float halfX = p_Box.size.x * 0.5f;
            float halfY = p_Box.size.y * 0.5f;
            float halfZ = p_Box.size.z * 0.5f;
            return p_Point.x < halfX && p_Point.x > -halfX &&
                   p_Point.y < halfY && p_Point.y > -halfY &&
                   p_Point.z < halfZ && p_Point.z > -halfZ;
        }
    }
}
