/*
 * An FSM behaviour whose enter and exit do nothing; it only holds the manager references until
 * Destroy clears them.
 */
using Abstract.FSM;

public class GameplayNothingState : FSMBehaviour
{
	ManagerRefs m_managers;

	public GameplayNothingState(ManagerRefs managerRefs, FSMState nothingState) : base(nothingState)
	{
		m_managers = managerRefs;
	}
	public override void Destroy()
	{
		base.Destroy();
		m_managers = null;
	}

	public override void OnEnter(string eventID = "None")
	{
	}

	public override void OnExit(string eventID = "None")
	{
	}
}
