using FlowDirector;
using UnityEngine;
using Sirenix.OdinInspector;
#if UNITY_EDITOR
using UnityEditor;
#endif

public class FlowActorBatchMaker : MonoBehaviour
{
	#if UNITY_EDITOR
	[System.Serializable]
	public class TiedActor
	{
		public SceneFlowActor controlMe;
		public SceneFlowActor[] slaves;
	}

	public GameObject[] targetsToConfigure;
	public SceneFlowActor controlActor;
	public SceneFlowActor[] slaves;
	public bool revertPuzzleToOnlyHintable;

	public TiedActor[] manyTiedActors;
	
	[Button]
	void TieMany()
	{
		for (var i = 0; i < manyTiedActors.Length; i++)
		{
			var tiedActor = manyTiedActors[i];
			var controlMe = tiedActor.controlMe;
			var slaves = tiedActor.slaves;
			if (controlMe == null)
			{
				continue;
			}
			RemoveAllTriggersFromActor(controlMe);
			controlMe.AddEventTrigger(FlowDirectorEventTriggerMode.DoubleSidedRegular, null, 
				slaves, showSelector:true);
		}	
	}

	[Button]
	void SetFlagsOnlyHintable()
	{
		ConfigureFlag(targetsToConfigure, y =>
		{
			var actorManager = y.GetComponent<SceneFlowActor>();
			if (actorManager == null)
			{
				return;
			}
		
			actorManager.metaFlags = MetaFlags.IsObject | MetaFlags.IsActionableObject | MetaFlags.IsHintable;
		});
	}
	
	[Button]
	void SetFlagsRevertToHintableAndPlayerTelefonClikeable()
	{
		ConfigureFlag(targetsToConfigure, y =>
		{
			var actorManager = y.GetComponent<SceneFlowActor>();
			if (actorManager == null)
			{
				return;
			}
		
			if (revertPuzzleToOnlyHintable)
			{
				actorManager.metaFlags = MetaFlags.IsObject | MetaFlags.IsActionableObject | MetaFlags.IsHintable;
			}
			else
			{
				actorManager.metaFlags = MetaFlags.IsHintable | MetaFlags.IsActionableObject | MetaFlags.IsObject | MetaFlags.IsPuzzle | MetaFlags.CanBeTeleclicked;
			}
		});
	}

	[Button]
	void Tie()
	{
		RemoveAllTriggersFromActor(controlActor);
		controlActor.AddEventTrigger(FlowDirectorEventTriggerMode.DoubleSidedRegular, null, slaves, showSelector:true);
	}
	
	void RemoveAllTriggersFromActor(SceneFlowActor actor)
	{
		if (actor == null)
		{
			return;
		}
		int length = actor.eventTriggers.Length;
        for (int i = 0; i < length; i++)
        {
            actor.RemoveEventTrigger(actor.eventTriggers[0]);
        }
	}

	void ConfigureFlag(GameObject[] targets, System.Action<GameObject> methodToConfigure)
	{
		Undo.RecordObjects(targets, "EventTriggers");
		for (int i = 0; i < targets.Length; i++)
		{
			var go = targets[i];
			var actor = go.GetComponent<SceneFlowActor>();
			if (actor != null)
			{
				Undo.RecordObject(actor, "EventTriggers");
			}
			methodToConfigure(go);
			EditorUtility.SetDirty(go);
			PrefabUtility.RecordPrefabInstancePropertyModifications(go);
			if (actor != null)
			{
				EditorUtility.SetDirty(actor);
				PrefabUtility.RecordPrefabInstancePropertyModifications(actor);
			}
		}
	}	
	#endif
}
