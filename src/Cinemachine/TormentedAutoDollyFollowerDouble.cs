using UnityEngine;
using Sirenix.OdinInspector;

namespace Cinemachine
{
    /// <summary>
    /// An add-on module for Cinemachine Virtual Camera that tracks the target by moving
    /// it on a dolly track. It takes CinemachineDollyCart as a reference for an specific one
    /// CinemachineDollyCart therefore you can have multiple external camera sets
    /// </summary>
    [SaveDuringPlay]
    [ExecuteAlways]
    [DocumentationSortingAttribute(DocumentationSortingAttribute.Level.UserRef)]
    [AddComponentMenu("")] // Hide in menu
    public class TormentedAutoDollyFollowerDouble : CinemachineExtension
    {
        /// <summary>
        /// Moves the camera along a track.
        /// </summary>
        public CinemachineDollyCart m_DollyCart;
        /// <summary>
        /// Moves the camera to position on another dolly track.
        /// </summary>
        public CinemachineDollyCart m_ExternalDollyCart;

        public float m_PositionErrorDelta = 0.01f;
        /// <summary>
        /// Current dolly speed.
        /// </summary>
        private float m_DollySpeed = -1f;
        private float m_LastTargetPositionTimeMark = -1f;
        /// <summary>
        /// Temporal variable to compare current dolly cart position to best position on rail.
        /// </summary>
        private float m_TargetDollyPosition;
        /// <summary>
        /// Current speed of the dolly cart while smoothing towards the target position.
        /// </summary>
        private float m_TargetSpeed;
        /// <summary>
        /// Target position to calculate Time Delta Scale based on new position
        /// </summary>
        private Vector3 m_LastTargetPosition;

        /// <summary>
        /// When the component is reset, it reuses a dolly cart on the same object or adds one, and
        /// starts it at normalized position 0.
        /// </summary>
        private void Reset()
        {
            // Collect dolly from other scripts
            CinemachineDollyCart other = GetComponent<CinemachineDollyCart>();

            // If it's null, add cart on reset
            if (other == null)
            {
                other = gameObject.AddComponent<CinemachineDollyCart>();
            }

            // Assign and set Cart configuration.
            m_DollyCart = other;
            m_DollyCart.m_Position = 0;
            m_DollyCart.m_PositionUnits = CinemachinePathBase.PositionUnits.Normalized;
        }
        
        /// <summary>
        /// Smoothing time used to move the dolly cart to the target position
        /// </summary>
        [SerializeField]
        public float m_smoothTime;

        /// <summary>
        /// Mirrors the external cart's place on its own path onto this cart's path as a matching
        /// fraction of the length.
        /// </summary>
        protected override void PostPipelineStageCallback(
            CinemachineVirtualCameraBase vcam, 
            CinemachineCore.Stage stage, 
            ref CameraState state, 
            float deltaTime )
        {
            if (stage == CinemachineCore.Stage.Body)
            {
                if (state.ShotQuality == 0)
                    return;

                // Without both carts there is nothing to mirror.
                if (m_DollyCart == null || m_ExternalDollyCart == null)
                    return;
                
                UpdateCalculatedTargetRailPosition();

                UpdateCameraPosition(vcam, deltaTime);
            }
        }

        private void UpdateCalculatedTargetRailPosition()
        {
            m_TargetDollyPosition = GetPosFromExternalDollyCart(
                                                m_ExternalDollyCart, 
                                                m_DollyCart.m_Path);
        }

        private void UpdateCameraPosition(CinemachineVirtualCameraBase vcam, float deltaTime)
        {
            // Within m_PositionErrorDelta the cart stops and m_TargetSpeed keeps its last value.
            if (Mathf.Abs(m_TargetDollyPosition - m_DollyCart.m_Position) <= m_PositionErrorDelta)
                return;

            // SmoothDamp reads Time.deltaTime itself, not the pipeline's deltaTime.
            float pos = Mathf.SmoothDamp(m_DollyCart.m_Position, m_TargetDollyPosition, ref m_TargetSpeed, m_smoothTime);
            
            m_DollyCart.m_Position = pos;
        }

        /// <summary>
        /// Converts the position of the external dolly cart to a normalized
        /// position on the given path.
        /// </summary>
        private float GetPosFromExternalDollyCart(CinemachineDollyCart extDolly, CinemachinePathBase path)
        {
            if (extDolly.m_PositionUnits == CinemachinePathBase.PositionUnits.Distance)
            {
                // A distance position becomes a fraction of the external path's length, e.g. 5 on
                // a 20-long path gives 0.25.
                float standardProportionUnit = extDolly.m_Position / extDolly.m_Path.PathLength;
                return path.StandardizeUnit(standardProportionUnit, CinemachinePathBase.PositionUnits.Normalized);
            }

            // A path-unit position (a waypoint index) becomes its fraction of the external path;
            // a normalized value is passed on unchanged.
            float standardUnit = extDolly.m_PositionUnits == CinemachinePathBase.PositionUnits.PathUnits
                ? extDolly.m_Path.FromPathNativeUnits(extDolly.m_Position, CinemachinePathBase.PositionUnits.Normalized)
                : extDolly.m_Position;
            return path.StandardizeUnit(standardUnit, CinemachinePathBase.PositionUnits.Normalized);
        }
    }
}
