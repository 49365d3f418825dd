// Stand-in for Unity's animator controller asset: the host builds its parameters, layers, states, sub-state machines and transitions in code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public enum AnimatorConditionMode
    {
        If = 1,
        IfNot = 2,
        Greater = 3,
        Less = 4,
        Equals = 6,
        NotEqual = 7
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        public float defaultFloat;
        public int defaultInt;
        public bool defaultBool;
    }

    /// <summary>
    /// A class here, so a condition can be changed in place after it is added; in Unity,
    /// AnimatorCondition is a struct.
    /// </summary>
    public class AnimatorCondition
    {
        public AnimatorConditionMode mode;
        public string parameter;
        public float threshold;
    }

    public class AnimatorStateTransition
    {
        // One of these three says where the transition leads; isExit leaves the source's sub-state machine.
        public AnimatorState destinationState;
        public AnimatorStateMachine destinationStateMachine;
        public bool isExit;
        public readonly List<AnimatorCondition> conditions = new List<AnimatorCondition>();
        public bool hasExitTime;
        public float exitTime = 0.75f;
        // Seconds when hasFixedDuration, else a fraction of the source state's length.
        public float duration = 0.25f;
        public bool hasFixedDuration = true;
        // Normalized time the destination starts at.
        public float offset;
        // Any State transitions only: may it restart the state it leads to.
        public bool canTransitionToSelf = true;

        /// <summary>
        /// Returns the transition so that calls can be chained; Unity's AddCondition returns
        /// nothing.
        /// </summary>
        public AnimatorStateTransition AddCondition(AnimatorConditionMode mode, float threshold, string parameter)
        {
            conditions.Add(new AnimatorCondition { mode = mode, threshold = threshold, parameter = parameter });
            return this;
        }
    }

    public class AnimatorState
    {
        public string name;
        // The clip the state plays; its length (through an override controller) is the state's length; none lasts 1 s.
        public AnimationClip motion;
        public float speed = 1f;
        public readonly List<AnimatorStateTransition> transitions = new List<AnimatorStateTransition>();
        // Templates: each Animator playing the controller gets its own copies.
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public AnimatorStateTransition AddTransition(AnimatorState destination)
        {
            return Add(new AnimatorStateTransition { destinationState = destination });
        }

        public AnimatorStateTransition AddTransition(AnimatorStateMachine destination)
        {
            return Add(new AnimatorStateTransition { destinationStateMachine = destination });
        }

        public T AddStateMachineBehaviour<T>() where T : StateMachineBehaviour
        {
            T behaviour = ScriptableObject.CreateInstance<T>();
            behaviours.Add(behaviour);
            return behaviour;
        }

        private AnimatorStateTransition Add(AnimatorStateTransition transition)
        {
            transitions.Add(transition);
            return transition;
        }
    }

    public class AnimatorStateMachine
    {
        public string name;
        /// <summary>
        /// These are plain lists of the states and machines themselves; Unity exposes arrays of
        /// ChildAnimatorState and ChildAnimatorStateMachine, which also carry an editor position.
        /// </summary>
        public readonly List<AnimatorState> states = new List<AnimatorState>();
        public readonly List<AnimatorStateMachine> stateMachines = new List<AnimatorStateMachine>();
        // The first state or sub-state machine added, unless set: where entering this machine leads.
        public AnimatorState defaultState;
        public AnimatorStateMachine defaultStateMachine;
        // Any State transitions, kept on the layer's root machine.
        public readonly List<AnimatorStateTransition> anyStateTransitions = new List<AnimatorStateTransition>();
        public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();

        public AnimatorState AddState(string name, AnimationClip motion = null)
        {
            AnimatorState state = new AnimatorState { name = name, motion = motion };
            states.Add(state);
            if (defaultState == null && defaultStateMachine == null)
            {
                defaultState = state;
            }
            return state;
        }

        public AnimatorStateMachine AddStateMachine(string name)
        {
            AnimatorStateMachine machine = new AnimatorStateMachine { name = name };
            stateMachines.Add(machine);
            if (defaultState == null && defaultStateMachine == null)
            {
                defaultStateMachine = machine;
            }
            return machine;
        }

        public AnimatorStateTransition AddAnyStateTransition(AnimatorState destination)
        {
            AnimatorStateTransition transition = new AnimatorStateTransition { destinationState = destination };
            anyStateTransitions.Add(transition);
            return transition;
        }

        public T AddStateMachineBehaviour<T>() where T : StateMachineBehaviour
        {
            T behaviour = ScriptableObject.CreateInstance<T>();
            behaviours.Add(behaviour);
            return behaviour;
        }
    }

    public class AnimatorControllerLayer
    {
        public string name;
        public AnimatorStateMachine stateMachine;
        public float defaultWeight = 1f;
    }

    public class AnimatorControllerAsset : RuntimeAnimatorController
    {
        public readonly List<AnimatorControllerParameter> parameters = new List<AnimatorControllerParameter>();
        public readonly List<AnimatorControllerLayer> layers = new List<AnimatorControllerLayer>();

        /// <summary>
        /// This stub takes the name through its constructor. Unity's AnimatorController is an
        /// editor-only class with a parameterless constructor.
        /// </summary>
        public AnimatorControllerAsset(string name)
        {
            this.name = name;
        }

        /// <summary>
        /// Returns the new parameter; Unity's AddParameter with a name and a type returns nothing.
        /// </summary>
        public AnimatorControllerParameter AddParameter(string name, AnimatorControllerParameterType type)
        {
            AnimatorControllerParameter parameter = new AnimatorControllerParameter { name = name, type = type };
            parameters.Add(parameter);
            return parameter;
        }

        // The first layer is the base layer (weight 1); its usual name is "Base Layer".
        public AnimatorControllerLayer AddLayer(string name)
        {
            AnimatorControllerLayer layer = new AnimatorControllerLayer
            {
                name = name,
                stateMachine = new AnimatorStateMachine { name = name },
                defaultWeight = layers.Count == 0 ? 1f : 0f
            };
            layers.Add(layer);
            return layer;
        }

        internal override AnimatorControllerAsset Asset => this;

        internal override AnimationClip Resolve(AnimationClip original)
        {
            return original;
        }

        internal override List<AnimationClip> Clips()
        {
            List<AnimationClip> clips = new List<AnimationClip>();
            foreach (AnimatorControllerLayer layer in layers)
            {
                CollectClips(layer.stateMachine, clips);
            }
            return clips;
        }

        private static void CollectClips(AnimatorStateMachine machine, List<AnimationClip> clips)
        {
            foreach (AnimatorState state in machine.states)
            {
                if (state.motion != null && !clips.Contains(state.motion))
                {
                    clips.Add(state.motion);
                }
            }
            foreach (AnimatorStateMachine child in machine.stateMachines)
            {
                CollectClips(child, clips);
            }
        }
    }
}
