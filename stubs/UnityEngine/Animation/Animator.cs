// Stand-in for Unity's Animator: plays a controller asset's state machines (parameters, layers, transitions, state behaviours, clip events and curves) frame by frame.
using System;
using System.Collections.Generic;
using UnityEngine.Animations;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [SerializeField] private RuntimeAnimatorController m_Controller;
        [SerializeField] private float m_Speed = 1f;
        [SerializeField] private bool m_ApplyRootMotion;
        // The controller bound while the Animator is active: parameter values, what each layer plays, this Animator's behaviours.
        [NonSerialized] private Binding m_Binding;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return m_Controller; }
            set
            {
                if (!ReferenceEquals(m_Controller, value))
                {
                    m_Controller = value;
                    Unbind();
                }
            }
        }

        public float speed
        {
            get { return m_Speed; }
            set { m_Speed = value; }
        }

        // Held only: no root motion is extracted from placeholder clips.
        public bool applyRootMotion
        {
            get { return m_ApplyRootMotion; }
            set { m_ApplyRootMotion = value; }
        }

        public bool isInitialized => m_Binding != null && isActiveAndEnabled;

        // Unity hashes with CRC32 of the UTF-8 name; so does this.
        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        // ---- parameters ----

        public void SetFloat(string name, float value)
        {
            // All parameter types share this one float, and nothing is logged for an unknown name
            // or a mismatched type. Unity warns in both cases, while here SetInteger on a float
            // parameter or SetFloat on a bool just changes the value.
            Param param = FindParam(name);
            if (param != null)
            {
                param.value = value;
            }
        }

        public float GetFloat(string name)
        {
            Param param = FindParam(name);
            return param == null ? 0f : param.value;
        }

        public void SetInteger(string name, int value)
        {
            SetFloat(name, value);
        }

        public int GetInteger(string name)
        {
            return (int)GetFloat(name);
        }

        public void SetBool(string name, bool value)
        {
            SetFloat(name, value ? 1f : 0f);
        }

        public bool GetBool(string name)
        {
            return GetFloat(name) != 0f;
        }

        // Stays set until a transition that tests it is taken, or ResetTrigger.
        public void SetTrigger(string name)
        {
            SetFloat(name, 1f);
        }

        public void ResetTrigger(string name)
        {
            SetFloat(name, 0f);
        }

        // ---- layers ----

        public int GetLayerIndex(string layerName)
        {
            Binding binding = Bind();
            if (binding != null)
            {
                for (int i = 0; i < binding.layers.Length; i++)
                {
                    if (binding.layers[i].definition.name == layerName)
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        public float GetLayerWeight(int layerIndex)
        {
            Layer layer = GetLayer(layerIndex);
            return layer == null ? 0f : layer.weight;
        }

        public void SetLayerWeight(int layerIndex, float weight)
        {
            Layer layer = GetLayer(layerIndex);
            if (layer != null)
            {
                layer.weight = weight;
            }
        }

        // ---- states ----

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Layer layer = GetLayer(layerIndex);
            return layer == null || layer.current == null ? default(AnimatorStateInfo) : layer.current.Info(m_Controller);
        }

        public AnimatorStateInfo GetNextAnimatorStateInfo(int layerIndex)
        {
            Layer layer = GetLayer(layerIndex);
            return layer == null || layer.next == null ? default(AnimatorStateInfo) : layer.next.Info(m_Controller);
        }

        public bool IsInTransition(int layerIndex)
        {
            Layer layer = GetLayer(layerIndex);
            return layer != null && layer.next != null;
        }

        public AnimatorTransitionInfo GetAnimatorTransitionInfo(int layerIndex)
        {
            Layer layer = GetLayer(layerIndex);
            if (layer == null || layer.next == null)
            {
                return default(AnimatorTransitionInfo);
            }
            return new AnimatorTransitionInfo(StringToHash(layer.transitionFullName), StringToHash(layer.transitionShortName));
        }

        public T[] GetBehaviours<T>() where T : StateMachineBehaviour
        {
            Binding binding = Bind();
            List<T> found = new List<T>();
            if (binding != null)
            {
                foreach (StateMachineBehaviour behaviour in binding.behaviours)
                {
                    if (behaviour is T typed)
                    {
                        found.Add(typed);
                    }
                }
            }
            return found.ToArray();
        }

        // Takes effect at the layer's next update, as in Unity. Without a normalizedTime, a state already playing goes on.
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime, stateName);
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(stateNameHash, layer, normalizedTime, stateNameHash.ToString());
        }

        // The transition lasts normalizedTransitionDuration times the length of the state being left.
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1)
        {
            Layer target;
            StateEntry entry = FindState(StringToHash(stateName), layer, stateName, out target);
            if (entry != null)
            {
                target.pending = entry;
                target.pendingTime = float.NegativeInfinity;
                target.pendingFade = normalizedTransitionDuration;
            }
        }

        // Advances this Animator by deltaTime seconds now (times speed).
        public void Update(float deltaTime)
        {
            Step(deltaTime);
        }

        // Back to the default states and parameter values; the behaviours are made anew.
        public void Rebind()
        {
            Unbind();
        }

        private void Play(int hash, int layer, float normalizedTime, string label)
        {
            Layer target;
            StateEntry entry = FindState(hash, layer, label, out target);
            if (entry != null)
            {
                target.pending = entry;
                target.pendingTime = normalizedTime;
                target.pendingFade = -1f;
            }
        }

        private StateEntry FindState(int hash, int layerIndex, string label, out Layer target)
        {
            target = null;
            Binding binding = Bind();
            if (binding == null)
            {
                return null;
            }
            for (int i = 0; i < binding.layers.Length; i++)
            {
                if (layerIndex >= 0 && i != layerIndex)
                {
                    continue;
                }
                StateEntry entry;
                if (binding.layers[i].byHash.TryGetValue(hash, out entry))
                {
                    target = binding.layers[i];
                    return entry;
                }
            }
            Debug.LogWarning("Animator.GotoState: State could not be found: " + label + " (" + name + ")");
            return null;
        }

        private Param FindParam(string name)
        {
            Binding binding = Bind();
            Param param;
            if (binding == null || name == null || !binding.parameters.TryGetValue(name, out param))
            {
                return null;
            }
            return param;
        }

        private Layer GetLayer(int index)
        {
            Binding binding = Bind();
            if (binding == null || index < 0 || index >= binding.layers.Length)
            {
                return null;
            }
            return binding.layers[index];
        }

        // ---- binding the controller ----

        // The state and parameter values are dropped and this Animator's behaviours destroyed, as in Unity.
        private void Unbind()
        {
            if (m_Binding == null)
            {
                return;
            }
            foreach (StateMachineBehaviour behaviour in m_Binding.behaviours)
            {
                Destroy(behaviour);
            }
            m_Binding = null;
        }

        private Binding Bind()
        {
            if (m_Binding != null)
            {
                return m_Binding;
            }
            AnimatorControllerAsset asset = m_Controller == null ? null : m_Controller.Asset;
            // With no controller or an inactive Animator, parameter, layer and state calls here do
            // nothing or return defaults without a message; Unity logs that the Animator is not
            // playing an AnimatorController.
            if (asset == null || !isActiveAndEnabled)
            {
                return null;
            }
            Binding binding = new Binding();
            foreach (AnimatorControllerParameter definition in asset.parameters)
            {
                float value = definition.type == AnimatorControllerParameterType.Float ? definition.defaultFloat
                    : definition.type == AnimatorControllerParameterType.Int ? definition.defaultInt
                    : definition.type == AnimatorControllerParameterType.Bool && definition.defaultBool ? 1f : 0f;
                binding.parameters[definition.name] = new Param { type = definition.type, value = value };
            }
            binding.layers = new Layer[asset.layers.Count];
            for (int i = 0; i < asset.layers.Count; i++)
            {
                Layer layer = new Layer { definition = asset.layers[i], weight = asset.layers[i].defaultWeight };
                List<AnimatorStateMachine> chain = new List<AnimatorStateMachine>();
                IndexMachine(binding, layer, asset.layers[i].stateMachine, chain, "");
                StateEntry first = DefaultState(layer, asset.layers[i].stateMachine);
                if (first != null)
                {
                    // Shown as current at once; entered (OnStateEnter) at the layer's first update.
                    layer.current = new Playing(first, 0f, m_Controller);
                    layer.initial = true;
                }
                binding.layers[i] = layer;
            }
            m_Binding = binding;
            return binding;
        }

        private void IndexMachine(Binding binding, Layer layer, AnimatorStateMachine machine, List<AnimatorStateMachine> chain, string prefix)
        {
            chain.Add(machine);
            string path = prefix + machine.name;
            binding.machineHashes[machine] = StringToHash(path);
            List<StateMachineBehaviour> machineBehaviours = Instances(binding, machine.behaviours);
            binding.machineBehaviours[machine] = machineBehaviours;
            foreach (AnimatorState state in machine.states)
            {
                StateEntry entry = new StateEntry
                {
                    state = state,
                    fullName = path + "." + state.name,
                    chain = new List<AnimatorStateMachine>(chain)
                };
                entry.fullHash = StringToHash(entry.fullName);
                entry.shortHash = StringToHash(state.name);
                foreach (AnimatorStateMachine owner in chain)
                {
                    entry.behaviours.AddRange(binding.machineBehaviours[owner]);
                }
                entry.behaviours.AddRange(Instances(binding, state.behaviours));
                layer.entries[state] = entry;
                layer.byHash[entry.fullHash] = entry;
                if (!layer.byHash.ContainsKey(entry.shortHash))
                {
                    layer.byHash[entry.shortHash] = entry;
                }
            }
            foreach (AnimatorStateMachine child in machine.stateMachines)
            {
                IndexMachine(binding, layer, child, chain, path + ".");
            }
            chain.RemoveAt(chain.Count - 1);
        }

        // This Animator's own copies of a state's or machine's behaviours.
        private static List<StateMachineBehaviour> Instances(Binding binding, List<StateMachineBehaviour> templates)
        {
            List<StateMachineBehaviour> instances = new List<StateMachineBehaviour>();
            foreach (StateMachineBehaviour template in templates)
            {
                if (template == null)
                {
                    continue;
                }
                // Each Animator gets its own copy in this stub; the SharedBetweenAnimators
                // attribute, which makes Unity share one instance among Animators, is not read.
                StateMachineBehaviour instance = Object.Instantiate(template);
                instances.Add(instance);
                binding.behaviours.Add(instance);
            }
            return instances;
        }

        private static StateEntry DefaultState(Layer layer, AnimatorStateMachine machine)
        {
            while (machine != null)
            {
                // Entry transitions are not read and the default state is taken; Unity first tests
                // the conditional transitions that leave the Entry node.
                if (machine.defaultState != null)
                {
                    StateEntry entry;
                    layer.entries.TryGetValue(machine.defaultState, out entry);
                    return entry;
                }
                machine = machine.defaultStateMachine;
            }
            return null;
        }

        // ---- stepping ----

        internal void Step(float deltaTime)
        {
            Binding binding = Bind();
            if (binding == null)
            {
                return;
            }
            float dt = deltaTime * m_Speed;
            for (int i = 0; i < binding.layers.Length; i++)
            {
                StepLayer(binding, i, dt);
                if (m_Binding != binding)
                {
                    return;
                }
            }
        }

        private void StepLayer(Binding binding, int index, float dt)
        {
            Layer layer = binding.layers[index];
            bool enteredNow = false;
            if (layer.pending != null)
            {
                enteredNow = ApplyPending(binding, layer, index);
            }
            else if (layer.initial)
            {
                layer.initial = false;
                EnterMachines(binding, new List<AnimatorStateMachine>(), layer.current.entry.chain);
                if (m_Binding == binding)
                {
                    CallEnter(binding, layer.current, index);
                }
                enteredNow = true;
            }
            if (m_Binding != binding)
            {
                return;
            }
            if (layer.current == null)
            {
                return;
            }
            float before = layer.current.normalizedTime;
            // Each layer, and both states of a transition, write their curves in turn, so the last
            // writer wins. Unity blends them by layer weight and transition progress; the weight
            // held here changes nothing that is sampled.
            Advance(layer.current, dt);
            if (layer.next != null)
            {
                Advance(layer.next, dt);
            }
            if (m_Binding != binding)
            {
                return;
            }
            // While a transition runs, no other transition is looked for. This matches Unity only
            // for interruptionSource None, its default; other interruption settings are not read.
            if (layer.next != null && !layer.nextFresh)
            {
                layer.transitionTime += Mathf.Abs(dt);
                if (layer.transitionTime >= layer.transitionDuration)
                {
                    Complete(binding, layer, index);
                }
            }
            else if (!enteredNow)
            {
                AnimatorStateTransition transition;
                StateEntry destination = FindTransition(binding, layer, before, out transition);
                if (destination != null)
                {
                    ConsumeTriggers(binding, transition);
                    float length = layer.current.Length(m_Controller);
                    float duration = transition.hasFixedDuration ? transition.duration : transition.duration * length;
                    bool fromAny = layer.definition.stateMachine.anyStateTransitions.Contains(transition);
                    string fromShort = fromAny ? "AnyState" : layer.current.entry.state.name;
                    string fromFull = fromAny ? "AnyState" : layer.current.entry.fullName;
                    StartTransition(binding, layer, index, destination, duration, transition.offset, fromShort + " -> " + destination.state.name, fromFull + " -> " + destination.fullName);
                }
            }
            if (m_Binding != binding)
            {
                return;
            }
            if (layer.current != null && !enteredNow)
            {
                CallUpdate(binding, layer.current, index);
            }
            if (m_Binding == binding && layer.next != null && !layer.nextFresh)
            {
                CallUpdate(binding, layer.next, index);
            }
            layer.nextFresh = false;
        }

        // Returns true when a state was entered (it gets no update this frame).
        private bool ApplyPending(Binding binding, Layer layer, int index)
        {
            StateEntry destination = layer.pending;
            float time = layer.pendingTime;
            float fade = layer.pendingFade;
            bool initial = layer.initial;
            layer.pending = null;
            layer.initial = false;
            if (fade >= 0f && layer.current != null && !initial)
            {
                if (layer.next != null)
                {
                    Complete(binding, layer, index);
                    if (m_Binding != binding)
                    {
                        return false;
                    }
                }
                float duration = fade * layer.current.Length(m_Controller);
                StartTransition(binding, layer, index, destination, duration, 0f, layer.current.entry.state.name + " -> " + destination.state.name, layer.current.entry.fullName + " -> " + destination.fullName);
                return false;
            }
            Playing old = initial ? null : layer.current;
            Playing oldNext = layer.next;
            if (old != null && oldNext == null && old.entry == destination && float.IsNegativeInfinity(time))
            {
                return false;
            }
            layer.current = new Playing(destination, float.IsNegativeInfinity(time) ? 0f : time, m_Controller);
            layer.next = null;
            if (oldNext != null)
            {
                CallExit(binding, oldNext, index);
            }
            if (old != null && m_Binding == binding)
            {
                CallExit(binding, old, index);
            }
            List<AnimatorStateMachine> from = old == null ? new List<AnimatorStateMachine>() : old.entry.chain;
            if (oldNext != null && m_Binding == binding)
            {
                List<AnimatorStateMachine> kept = new List<AnimatorStateMachine>(from);
                kept.AddRange(destination.chain);
                ExitMachines(binding, oldNext.entry.chain, kept);
            }
            if (m_Binding == binding)
            {
                ExitMachines(binding, from, destination.chain);
            }
            if (m_Binding == binding)
            {
                EnterMachines(binding, from, destination.chain);
            }
            if (m_Binding == binding)
            {
                CallEnter(binding, layer.current, index);
            }
            return true;
        }

        private void StartTransition(Binding binding, Layer layer, int index, StateEntry destination, float duration, float offset, string shortName, string fullName)
        {
            layer.next = new Playing(destination, offset, m_Controller);
            layer.nextFresh = true;
            layer.transitionTime = 0f;
            layer.transitionDuration = duration;
            layer.transitionShortName = shortName;
            layer.transitionFullName = fullName;
            EnterMachines(binding, layer.current.entry.chain, destination.chain);
            if (m_Binding == binding)
            {
                CallEnter(binding, layer.next, index);
            }
        }

        private void Complete(Binding binding, Layer layer, int index)
        {
            Playing old = layer.current;
            layer.current = layer.next;
            layer.next = null;
            CallExit(binding, old, index);
            if (m_Binding == binding)
            {
                ExitMachines(binding, old.entry.chain, layer.current.entry.chain);
            }
        }

        private void Advance(Playing playing, float dt)
        {
            float length = playing.ClipLength(m_Controller);
            // The state's speed multiplier parameter is not read here; only the state's fixed
            // speed and the Animator's speed scale the step.
            playing.normalizedTime += dt * playing.entry.state.speed / length;
            float seconds = playing.normalizedTime * length;
            AnimationClip clip = playing.Clip(m_Controller);
            if (clip != null)
            {
                // Curves get the unwrapped seconds, so a looping clip is sampled past its length
                // rather than from its start again as in Unity; its events still repeat, counted
                // per loop in FireEvents.
                clip.SampleCurves(seconds, gameObject);
                clip.FireEvents(playing.eventCursor, seconds, gameObject);
            }
            playing.eventCursor = seconds;
        }

        private StateEntry FindTransition(Binding binding, Layer layer, float before, out AnimatorStateTransition found)
        {
            Playing current = layer.current;
            // Mute and solo flags are not checked here: transitions are tried in list order,
            // any-state ones first, and the first that passes is taken.
            foreach (AnimatorStateTransition transition in layer.definition.stateMachine.anyStateTransitions)
            {
                StateEntry destination = Destination(layer, current.entry, transition);
                if (destination != null && (transition.canTransitionToSelf || destination != current.entry) && Passes(binding, transition, before, current.normalizedTime))
                {
                    found = transition;
                    return destination;
                }
            }
            foreach (AnimatorStateTransition transition in current.entry.state.transitions)
            {
                StateEntry destination = Destination(layer, current.entry, transition);
                if (destination != null && Passes(binding, transition, before, current.normalizedTime))
                {
                    found = transition;
                    return destination;
                }
            }
            found = null;
            return null;
        }

        private static StateEntry Destination(Layer layer, StateEntry from, AnimatorStateTransition transition)
        {
            if (transition.destinationState != null)
            {
                StateEntry entry;
                layer.entries.TryGetValue(transition.destinationState, out entry);
                return entry;
            }
            if (transition.destinationStateMachine != null)
            {
                return DefaultState(layer, transition.destinationStateMachine);
            }
            if (transition.isExit)
            {
                int count = from.chain.Count;
                return DefaultState(layer, count >= 2 ? from.chain[count - 2] : from.chain[0]);
            }
            return null;
        }

        private static bool Passes(Binding binding, AnimatorStateTransition transition, float before, float now)
        {
            if (transition.conditions.Count == 0 && !transition.hasExitTime)
            {
                return false;
            }
            if (transition.hasExitTime)
            {
                float exit = transition.exitTime;
                if (exit >= 1f)
                {
                    if (now < exit)
                    {
                        return false;
                    }
                }
                else
                {
                    // Below 1 the exit time comes round again on every loop of the state.
                    if (now < exit || exit + Mathf.Floor(now - exit) <= before)
                    {
                        return false;
                    }
                }
            }
            foreach (AnimatorCondition condition in transition.conditions)
            {
                Param param;
                if (condition.parameter == null || !binding.parameters.TryGetValue(condition.parameter, out param))
                {
                    return false;
                }
                bool holds;
                switch (condition.mode)
                {
                    case AnimatorConditionMode.If: holds = param.value != 0f; break;
                    case AnimatorConditionMode.IfNot: holds = param.value == 0f; break;
                    case AnimatorConditionMode.Greater: holds = param.value > condition.threshold; break;
                    case AnimatorConditionMode.Less: holds = param.value < condition.threshold; break;
                    case AnimatorConditionMode.Equals: holds = param.value == condition.threshold; break;
                    case AnimatorConditionMode.NotEqual: holds = param.value != condition.threshold; break;
                    default: holds = false; break;
                }
                if (!holds)
                {
                    return false;
                }
            }
            return true;
        }

        private static void ConsumeTriggers(Binding binding, AnimatorStateTransition transition)
        {
            foreach (AnimatorCondition condition in transition.conditions)
            {
                Param param;
                if (condition.parameter != null && binding.parameters.TryGetValue(condition.parameter, out param) && param.type == AnimatorControllerParameterType.Trigger)
                {
                    param.value = 0f;
                }
            }
        }

        // ---- behaviour callbacks (an exception is logged and the Animator goes on, as in Unity) ----

        private void CallEnter(Binding binding, Playing playing, int layerIndex)
        {
            foreach (StateMachineBehaviour behaviour in playing.entry.behaviours.ToArray())
            {
                if (m_Binding != binding)
                {
                    return;
                }
                try
                {
                    behaviour.OnStateEnter(this, playing.Info(m_Controller), layerIndex);
                    behaviour.OnStateEnter(this, playing.Info(m_Controller), layerIndex, default(AnimatorControllerPlayable));
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private void CallUpdate(Binding binding, Playing playing, int layerIndex)
        {
            foreach (StateMachineBehaviour behaviour in playing.entry.behaviours.ToArray())
            {
                if (m_Binding != binding)
                {
                    return;
                }
                try
                {
                    behaviour.OnStateUpdate(this, playing.Info(m_Controller), layerIndex);
                    behaviour.OnStateUpdate(this, playing.Info(m_Controller), layerIndex, default(AnimatorControllerPlayable));
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        private void CallExit(Binding binding, Playing playing, int layerIndex)
        {
            foreach (StateMachineBehaviour behaviour in playing.entry.behaviours.ToArray())
            {
                if (m_Binding != binding)
                {
                    return;
                }
                try
                {
                    behaviour.OnStateExit(this, playing.Info(m_Controller), layerIndex);
                    behaviour.OnStateExit(this, playing.Info(m_Controller), layerIndex, default(AnimatorControllerPlayable));
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        // Sub-state machines (not the layer's root) that hold the new state and not the old one, outermost first.
        private void EnterMachines(Binding binding, List<AnimatorStateMachine> from, List<AnimatorStateMachine> to)
        {
            for (int i = 1; i < to.Count; i++)
            {
                if (!from.Contains(to[i]))
                {
                    CallMachine(binding, to[i], true);
                }
            }
        }

        // Sub-state machines that held the old state and not the new one, innermost first.
        private void ExitMachines(Binding binding, List<AnimatorStateMachine> from, List<AnimatorStateMachine> to)
        {
            for (int i = from.Count - 1; i >= 1; i--)
            {
                if (!to.Contains(from[i]))
                {
                    CallMachine(binding, from[i], false);
                }
            }
        }

        private void CallMachine(Binding binding, AnimatorStateMachine machine, bool enter)
        {
            int hash = binding.machineHashes[machine];
            foreach (StateMachineBehaviour behaviour in binding.machineBehaviours[machine].ToArray())
            {
                if (m_Binding != binding)
                {
                    return;
                }
                try
                {
                    if (enter)
                    {
                        behaviour.OnStateMachineEnter(this, hash);
                        behaviour.OnStateMachineEnter(this, hash, default(AnimatorControllerPlayable));
                    }
                    else
                    {
                        behaviour.OnStateMachineExit(this, hash);
                        behaviour.OnStateMachineExit(this, hash, default(AnimatorControllerPlayable));
                    }
                }
                catch (Exception exception)
                {
                    Debug.LogException(exception);
                }
            }
        }

        // ---- the frame loop: every active Animator is evaluated after the scripts' Update ----

        // Enabled Animators on active objects, kept by OnEnable/OnDisable.
        private static readonly List<Animator> s_Active = new List<Animator>();

        static Animator()
        {
            PlayerLoopHooks.Update += TickAll;
            PlayerLoopHooks.Reset += () => s_Active.Clear();
        }

        private static void TickAll()
        {
            foreach (Animator animator in s_Active.ToArray())
            {
                if (animator != null && animator.isActiveAndEnabled)
                {
                    // Animators here are stepped with the scaled Time.deltaTime; Unity's other
                    // update modes (physics, unscaled time) and culling modes are not read.
                    animator.Step(Time.deltaTime);
                }
            }
        }

        private void OnEnable()
        {
            if (!s_Active.Contains(this))
            {
                s_Active.Add(this);
            }
        }

        // As in Unity, a disabled Animator loses its states and parameter values.
        private void OnDisable()
        {
            s_Active.Remove(this);
            Unbind();
        }

        // ---- runtime records ----

        private sealed class Param
        {
            public AnimatorControllerParameterType type;
            public float value;
        }

        private sealed class StateEntry
        {
            public AnimatorState state;
            public string fullName;
            public int fullHash;
            public int shortHash;
            // The layer's root machine first, then each sub-state machine down to the state's own.
            public List<AnimatorStateMachine> chain;
            public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
        }

        private sealed class Playing
        {
            public readonly StateEntry entry;
            public float normalizedTime;
            // Clip seconds up to which events were sent.
            public float eventCursor;

            public Playing(StateEntry entry, float normalizedTime, RuntimeAnimatorController controller)
            {
                this.entry = entry;
                this.normalizedTime = normalizedTime;
                eventCursor = normalizedTime * ClipLength(controller) - 0.0001f;
            }

            public AnimationClip Clip(RuntimeAnimatorController controller)
            {
                AnimationClip motion = entry.state.motion;
                return motion == null || controller == null ? motion : controller.Resolve(motion);
            }

            public float ClipLength(RuntimeAnimatorController controller)
            {
                AnimationClip clip = Clip(controller);
                return clip == null || clip.length <= 0f ? 1f : clip.length;
            }

            public float Length(RuntimeAnimatorController controller)
            {
                float stateSpeed = Mathf.Abs(entry.state.speed);
                return stateSpeed > 0f ? ClipLength(controller) / stateSpeed : ClipLength(controller);
            }

            public AnimatorStateInfo Info(RuntimeAnimatorController controller)
            {
                return new AnimatorStateInfo(entry.fullHash, entry.shortHash, normalizedTime, Length(controller));
            }
        }

        private sealed class Layer
        {
            public AnimatorControllerLayer definition;
            public float weight;
            public readonly Dictionary<AnimatorState, StateEntry> entries = new Dictionary<AnimatorState, StateEntry>();
            public readonly Dictionary<int, StateEntry> byHash = new Dictionary<int, StateEntry>();
            public Playing current;
            public Playing next;
            // The next state was entered during this update (it gets its first update on the next one).
            public bool nextFresh;
            public float transitionTime;
            public float transitionDuration;
            public string transitionShortName;
            public string transitionFullName;
            // A Play or CrossFade waiting for the layer's next update (pendingFade < 0: Play).
            public StateEntry pending;
            public float pendingTime;
            public float pendingFade;
            // The current state is the default one, not yet entered.
            public bool initial;
        }

        private sealed class Binding
        {
            public readonly Dictionary<string, Param> parameters = new Dictionary<string, Param>();
            public Layer[] layers;
            public readonly List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
            public readonly Dictionary<AnimatorStateMachine, List<StateMachineBehaviour>> machineBehaviours = new Dictionary<AnimatorStateMachine, List<StateMachineBehaviour>>();
            public readonly Dictionary<AnimatorStateMachine, int> machineHashes = new Dictionary<AnimatorStateMachine, int>();
        }
    }
}
