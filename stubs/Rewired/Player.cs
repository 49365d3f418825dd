// Stand-in for Rewired's Player: action values by name, as the host holds them for each player frame by frame (player 0 holds the controllers).
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public class Player
    {
        public class ControllerHelper
        {
            public class MapHelper
            {
                private readonly ControllerMapLayoutManager m_layoutManager = new ControllerMapLayoutManager();

                internal MapHelper()
                {
                }

                public ControllerMapLayoutManager layoutManager => m_layoutManager;

                // All maps are enabled here, so skipDisabledMaps changes nothing.
                public IEnumerable<ActionElementMap> ElementMapsWithAction(ControllerType controllerType, string actionName, bool skipDisabledMaps)
                {
                    return ReInput.ElementMaps(controllerType, actionName, m_layoutManager.appliedLayout);
                }
            }

            private readonly Player m_player;
            private readonly MapHelper m_maps = new MapHelper();

            internal ControllerHelper(Player player)
            {
                m_player = player;
            }

            public MapHelper maps => m_maps;

            public IList<Joystick> Joysticks => m_player.m_fed ? new List<Joystick> { ReInput.joystick } : new List<Joystick>();

            // null until the host's controller has been used
            public Controller GetLastActiveController()
            {
                ControllerType? type = m_player.m_fed ? InputFeed.lastActiveController : null;
                return type.HasValue ? ReInput.ControllerOf(type.Value) : null;
            }
        }

        private readonly int m_id;
        private readonly bool m_fed;
        private readonly ControllerHelper m_controllers;

        internal Player(int id)
        {
            m_id = id;
            // Only player 0 gets the host's controller: any other id has no joysticks, no last
            // active controller and no input source, though Rewired can give controllers to any
            // player; those players' actions still read from the host's input under their own id.
            m_fed = id == 0;
            m_controllers = new ControllerHelper(this);
        }

        public ControllerHelper controllers => m_controllers;

        public float GetAxis(string actionName)
        {
            return Now(actionName);
        }

        public Vector2 GetAxis2D(string xAxisActionName, string yAxisActionName)
        {
            return new Vector2(Now(xAxisActionName), Now(yAxisActionName));
        }

        public bool GetButton(string actionName)
        {
            return Now(actionName) > 0f;
        }

        public bool GetButtonDown(string actionName)
        {
            return Now(actionName) > 0f && Before(actionName) <= 0f;
        }

        public bool GetButtonUp(string actionName)
        {
            return Now(actionName) <= 0f && Before(actionName) > 0f;
        }

        public bool GetNegativeButtonDown(string actionName)
        {
            return Now(actionName) < 0f && Before(actionName) >= 0f;
        }

        public bool GetAnyButtonDown()
        {
            return m_fed && InputFeed.AnyActionDown();
        }

        // Whether the action's input last came from a controller of this type.
        public bool IsCurrentInputSource(string actionName, ControllerType controllerType)
        {
            return m_fed && InputFeed.SourceOf(actionName) == controllerType;
        }

        private float Now(string actionName)
        {
            return InputFeed.Current(actionName, m_id);
        }

        private float Before(string actionName)
        {
            return InputFeed.Previous(actionName, m_id);
        }
    }
}
