/*
 * Base for state-machine behaviours: each is bound at construction to an FSMState owner, which
 * GetOwner returns, and must implement OnEnter and OnExit.
 */
namespace Abstract.FSM
{
    public abstract class FSMBehaviour

    {
        private readonly FSMState m_owner;
        public abstract void OnEnter(string eventID = "None");
        public abstract void OnExit(string eventID = "None");

        public FSMBehaviour(FSMState owner)
        {
            m_owner = owner;
        }
        public FSMState GetOwner()
        {
            return m_owner;
        }
        public virtual void PauseEvent(bool pause = true)
        {

        }

        public virtual void Destroy()
        {
        }
    }

}
