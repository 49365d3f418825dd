using System;
using Abstract.FSM;
using Abstract.SequentialLoad;
/// <summary>
///     The point of this class is reset all managers through their already defined exit behaviour,
///     one after another, and report when all of them are done.
///     After the reset all managers can be reused again.
/// </summary>
public class GamePlayResetState : FSMBehaviour
{
	ManagerRefs m_managers;
	public Action<bool> CallOnResetReady;
	public GamePlayResetState(ManagerRefs managerRefs, FSMState owner) : base(owner)
	{
		m_managers = managerRefs;
	}
	public override void Destroy()
	{
		base.Destroy();

		m_managers = null;
	}

	/// <summary>
	/// Steps are added in this order, and each manager's OnSceneExit is given the callback that
	/// moves on to the next step.
	/// </summary>
	public override void OnEnter(string eventID = "None")
	{
		//the purpose of this function is resetting all manager, so its a park of repetitive lines
		SequentialLoader resetData = new SequentialLoader(OnResetSeqReady, false);
		resetData.AddStep("Reset Data Manager", (allOk) => { m_managers.userDataManager.OnSceneExit(allOk); });
		resetData.AddStep("Reset Quality Manager", (allOk) => { m_managers.qualityManager.OnSceneExit(allOk); });
		resetData.AddStep("Reset Interactuable Manager", (allOk) => { m_managers.interactableManager.OnSceneExit(allOk); });
		resetData.AddStep("Reset Hintable Manager", (allOk) => { m_managers.hintableManager.OnSceneExit(allOk); });
		resetData.AddStep("Reset Entrance Manager", (allOk) => { m_managers.entranceManager.OnSceneExit(allOk); });
		resetData.AddStep("Reset PlayerMovement Manager", (allOk) => { m_managers.characterManager.OnSceneExit(allOk); });

		resetData.AddStep("Reset Menu Manager", (allOk) => { m_managers.menuManager.OnSceneExit(allOk); });

		resetData.AddStep("SetupCinematicManager", (onOk) => { m_managers.cinematicManager.OnSceneExit(onOk); });
		resetData.AddStep("Reset Lights Manager", (allOk) => { m_managers.lightsManager.OnSceneExit(allOk); });
		resetData.AddStep("Setup Enemy Manager", (onOk) => { m_managers.enemiesManager.OnSceneExit(onOk); });
		resetData.AddStep("Setup Camera Manager", (onOk) => { m_managers.cameraManager.OnSceneExit(onOk); });
		resetData.AddStep("Reset Flow Director Manager", (allOk) => { m_managers.flowDirectorManager.OnSceneExit(allOk); });
		resetData.StartLoad();
	}
	/// <summary>
	/// Reports the overall result to the listener; nothing is reported if CallOnResetReady is
	/// unset.
	/// </summary>
	private void OnResetSeqReady(bool allOk)
	{
		CallOnResetReady?.Invoke(allOk);
	}

	public override void OnExit(string eventID = "None")
	{
	}
}
