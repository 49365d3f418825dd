/*
 * Holds one named state of a StateMachine: the transitions that leave it, keyed by event id, and
 * the behaviours that run while it is current. The owning StateMachine calls OnEnter, OnUpdate and
 * OnExit as it changes state, and each call goes to the behaviours in the order they were added.
 * Behaviours can call SendEvent to route an event back through the owner, which then looks up the
 * destination here with GetTransition.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Abstract.FSM
{
    public class FSMState
    {
        private List<FSMBehaviour> m_behaviours;
        private List<IUpdatable> m_updatableBehaviours;
        private string m_id;
        /// <summary>
        /// Maps an event id to the name of the destination state, with one destination per event.
        /// </summary>
        private Dictionary<string, string> m_transitionMap;

        private StateMachine m_owner;
        public StateMachine FSM
        {
            get { return m_owner; }
        }

        public FSMState(string name, StateMachine owner)
        {
            m_id = name;
            m_owner = owner;
            m_transitionMap = new Dictionary<string, string>();
            m_behaviours = new List<FSMBehaviour>();
            m_updatableBehaviours = new List<IUpdatable>(); 
        }

        /// <summary>
        /// The first destination registered for an event is kept; a later call with the same event
        /// id is ignored without any log.
        /// </summary>
        public void AddTransition(string eventID, string destinationState)
        {
            if (m_transitionMap.ContainsKey(eventID))
            {
                return;
            }
            m_transitionMap[eventID] = destinationState;
        }
        public string GetTransition(string eventId)
        {
            if (m_transitionMap.ContainsKey(eventId))
            {
                return m_transitionMap[eventId];
            }
            return null;
        }


        /// <summary>
        /// Only an exact duplicate is rejected. A behaviour whose owner is another state is still
        /// added after its error is logged.
        /// </summary>
        public void AddBehaviour(FSMBehaviour behaviour)
        {
            if (m_behaviours.Contains(behaviour))
            {
                Debug.LogError("This state already contains " + behaviour);
                return;
            }
            if (behaviour.GetOwner() != this)
            {
                Debug.LogError("This state doesn't own " + behaviour);
            }
            m_behaviours.Add(behaviour);
        }

        public void SendEvent(string eventId)
        {
            m_owner.SendEvent(eventId);
        }
        public void OnEnter(string eventID = "None")
        {
            foreach (var b in m_behaviours)
            {
                    b.OnEnter(eventID); 
            }
        }

        public void OnExit(string eventID = "None")
        {
            foreach (var b in m_behaviours)
            {

                // Checked before each behaviour's OnExit. The owner still points at this state
                // during exit, so an error is logged if an earlier behaviour's OnExit has already
                // made another state current.
                if (m_owner.CurrentState != this)
                {
                    Debug.LogError("State cannot be changed on exit of the specified state");
                }
                b.OnExit(eventID);
            }

        }

        public void PauseEvent(bool pause = true)
        {
            foreach (var b in m_behaviours)
            {
                b.PauseEvent(pause);
            }
        }

        /// <summary>
        /// Only behaviours that implement IUpdatable are ticked. An exception from one is logged
        /// and the loop moves on, so one failing behaviour does not stop the rest for that frame.
        /// </summary>
        public void OnUpdate()
        {
            foreach (var b in m_behaviours)
            {
                if (b is IUpdatable)
                {
                    try
                    {
                        ((IUpdatable)b).Update();
                    }
                    catch (System.Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first behaviour added. With no behaviours, List indexing throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public FSMBehaviour GetBehaviour()
        {
            return m_behaviours[0];
        }

        public override string ToString()
        {
            return m_id;
        }

        public virtual void Destroy()
        {
            foreach (var b in m_behaviours)
            {
                b?.Destroy();
            }
        }
    }


}
