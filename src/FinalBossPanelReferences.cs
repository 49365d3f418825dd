/*
 * A serializable set of a panel's tentacle and blocked-hintables objects, with a completion flag
 * hidden from the inspector.
 */
using UnityEngine;

[System.Serializable]
public class FinalBossPanelReferences
{
	[HideInInspector]
	public bool panelCompleted;
	public GameObject tentacle;
	public GameObject blockedHintables;
}
