/*
 * Keeps one static reference to the scene's helper switcher and shows at most one helper object at
 * a time, chosen by index, or hides them all.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelpersSwitcher : MonoBehaviour {
	
	public enum HelperState {
		NormalMenu, InteractiveZoom, Examinate, Commentary, Options, ExaminateInit, ExaminatePopup
	}
	public static HelpersSwitcher instance;

	public List<GameObject> states;

    private void Awake() {
		instance = this;
	}

	public void SwitchHelper(HelperState state){
		
		foreach (var s in states) {
			s.SetActive (false);
		}

		// The enum value is used as the list index, so the list order must follow HelperState, and
		// a shorter list throws for the later states.
		states[(int)state].SetActive (true);

	}

	public void TurnAllOff(){
		foreach (var s in states) {
			s.SetActive (false);
		}
	}
}
