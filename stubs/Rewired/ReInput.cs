// Stand-in for Rewired's ReInput: the players (player 0 holds the host's controller), the layout rule sets and element maps the host declares.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
    public static class ReInput
    {
        internal const string DefaultLayout = "Default";

        public class PlayerHelper
        {
            private readonly Dictionary<int, Player> m_players = new Dictionary<int, Player>();

            internal PlayerHelper()
            {
            }

            public Player GetPlayer(int playerId)
            {
                // Any id gets a player, made on its first request and the same one after; Rewired
                // has only the players set up in its input manager.
                if (!m_players.TryGetValue(playerId, out Player player))
                {
                    player = new Player(playerId);
                    m_players.Add(playerId, player);
                }
                return player;
            }
        }

        public class MappingHelper
        {
            internal MappingHelper()
            {
            }

            // A new copy of the rule set the host declared with this id, or null when there is none.
            public ControllerMapLayoutManager.RuleSet GetControllerMapLayoutManagerRuleSetInstance(int ruleSetId)
            {
                if (ruleSetId < 0 || ruleSetId >= s_ruleSetLayouts.Count)
                {
                    return null;
                }
                return new ControllerMapLayoutManager.RuleSet(s_ruleSetLayouts[ruleSetId]);
            }
        }

        private class ElementBinding
        {
            public ControllerType controller;
            public string action;
            public string element;
            public string layout;
        }

        private static PlayerHelper s_players = new PlayerHelper();
        private static readonly MappingHelper s_mapping = new MappingHelper();
        private static readonly List<string> s_ruleSetLayouts = new List<string>();
        private static readonly List<ElementBinding> s_bindings = new List<ElementBinding>();
        private static readonly Controller s_keyboard = new Controller(ControllerType.Keyboard);
        private static readonly Controller s_mouse = new Controller(ControllerType.Mouse);
        private static readonly Controller s_custom = new Controller(ControllerType.Custom);
        private static Joystick s_joystick = new Joystick();

        static ReInput()
        {
            PlayerLoopHooks.Update += () => s_joystick.Advance(Time.unscaledDeltaTime);
            PlayerLoopHooks.Reset += () =>
            {
                s_players = new PlayerHelper();
                s_ruleSetLayouts.Clear();
                s_bindings.Clear();
                s_joystick = new Joystick();
            };
        }

        // The stand-in's input is there from the first frame.
        public static bool isReady => true;

        public static PlayerHelper players => s_players;

        public static MappingHelper mapping => s_mapping;

        internal static Joystick joystick => s_joystick;

        internal static int AddRuleSet(string layout)
        {
            s_ruleSetLayouts.Add(layout);
            return s_ruleSetLayouts.Count - 1;
        }

        internal static void AddElementMap(ControllerType controller, string action, string element, string layout)
        {
            s_bindings.Add(new ElementBinding { controller = controller, action = action, element = element, layout = layout });
        }

        internal static Controller ControllerOf(ControllerType type)
        {
            switch (type)
            {
                case ControllerType.Keyboard:
                    return s_keyboard;
                case ControllerType.Mouse:
                    return s_mouse;
                case ControllerType.Joystick:
                    return s_joystick;
                default:
                    return s_custom;
            }
        }

        // The element maps of the action in the given layout of the controller's maps; a controller
        // that has no maps in that layout uses its default layout.
        internal static List<ActionElementMap> ElementMaps(ControllerType controller, string action, string layout)
        {
            if (!s_bindings.Exists(b => b.controller == controller && b.layout == layout))
            {
                layout = DefaultLayout;
            }
            List<ActionElementMap> maps = new List<ActionElementMap>();
            foreach (ElementBinding b in s_bindings)
            {
                if (b.controller == controller && b.layout == layout && b.action == action)
                {
                    maps.Add(new ActionElementMap(b.element));
                }
            }
            return maps;
        }
    }
}
