/*
 * Runs a set of named FSMState objects, with at most one of them current at a time. States are
 * created with AddState and given transitions, and the machine is entered with Start. After that,
 * SendEvent asks the current state for the destination of the event; if that names a known state,
 * the machine exits the current state and enters the new one. Update passes each tick only to the
 * current state.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Abstract.FSM
{
    public class StateMachine : IUpdatable
    {
        public FSMState CurrentState { get; private set; }

        private readonly Dictionary<string, FSMState> m_stateMap;

        /// <summary>
        /// CurrentState is cleared without calling OnExit, every state's behaviours are destroyed,
        /// and the map is emptied. A later Start therefore logs "State not found" until states are
        /// added again.
        /// </summary>
        public void Destroy()
        {
            CurrentState = null;
            foreach (var kPair in m_stateMap)
            {
                kPair.Value.Destroy();
            }
            m_stateMap.Clear();
        }


        public StateMachine()
        {
            m_stateMap = new Dictionary<string, FSMState> { };
            CurrentState = null;
        }

        /// <summary>
        /// If a state is already current, it is exited with event id "None" before the named state
        /// is entered.
        /// </summary>
        public void Start(string state)
        {
            if (false == m_stateMap.ContainsKey(state))
            {
                Debug.LogError("State not found "+state);
                return;
            }
            ChangeToState(m_stateMap[state]);
        }

        public void SendEvent(string eventId)
        {
            FSMState newState = ResolveTransition(eventId);
            if (newState != null)
            {
                ChangeToState(newState, eventId);
            }
        }

        /// <summary>
        /// A duplicate id returns null rather than the existing state, so callers must check the
        /// result before adding transitions or behaviours.
        /// </summary>
        public FSMState AddState(string id)
        {
            if (m_stateMap.ContainsKey(id))
            {
                Debug.LogWarning($"The FSM already contains: {id}");
                return null;
            }

            FSMState newState = new FSMState(id, this);
            m_stateMap[id] = newState;   
            return newState;
        }


        public void Update()
        {
            if (null == CurrentState)
            {
                return;
            }
            CurrentState.OnUpdate();
        }

        /// <summary>
        /// The order matters. The old state exits while it is still CurrentState, then CurrentState
        /// is switched, then the new state enters. A transition that leads back to the same state
        /// exits it and enters it again.
        /// </summary>
        private void ChangeToState(FSMState state, string eventID = "None")
        {
            if (CurrentState != null)
            {
                ExitState(CurrentState, eventID);
            }

            CurrentState = state;
            EnterState(CurrentState, eventID);
        }

        private void EnterState(FSMState state, string eventID = "None")
        {
            state.OnEnter(eventID);
        }

        private void ExitState(FSMState state, string eventID = "None")
        {
            state.OnExit(eventID);
        }

        /// <summary>
        /// If the current state has no transition for the event, or the destination name was never
        /// added, an error is logged and null is returned. SendEvent then leaves the machine where
        /// it is.
        /// </summary>
        private FSMState ResolveTransition(string eventId)
        {
            if (CurrentState == null)
            {
                Debug.Log("current state doesnt exist");
                return null;
            }
            var nextState = CurrentState.GetTransition(eventId);
            if (nextState == null || !m_stateMap.TryGetValue(nextState, out FSMState state))
            {
                Debug.LogError($"FSM State not found: \"{nextState}\" S:{CurrentState} T: {eventId}");
                return null;
            }

            if(state == null )
                return null;
            return state;
        }

        /// <summary>
        /// Returns the state's first behaviour, not the FSMState itself; an unknown id gives null.
        /// </summary>
        public FSMBehaviour GetState(string stateID)
        {
            if(m_stateMap.ContainsKey(stateID))
            {
                return m_stateMap[stateID].GetBehaviour();
            }
            return null;
        }

        /// <summary>
        /// An unknown name gives false, even while no state is current.
        /// </summary>
        public bool IsCurrentState(string name)
        {
            return m_stateMap.ContainsKey(name) && m_stateMap[name] == CurrentState;
        }

        /// <summary>
        /// Passed to every registered state, not only the current one.
        /// </summary>
        public void PauseEvent(bool pause = true)
        {
            foreach (var kPair in m_stateMap)
            {
                kPair.Value.PauseEvent(pause);
            }
        }
    }
}
