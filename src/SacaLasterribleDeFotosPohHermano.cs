/*
 * Saves a numbered screenshot, from the context menu or the C key, to "Screenshoots/name_n.png" at
 * qualityMultiplier times the screen resolution.
 */
using UnityEngine;

public class SacaLasterribleDeFotosPohHermano : MonoBehaviour {

	public int qualityMultiplier = 2;
	public string pictureName; 
	
	private int pictureNmbr=0;

	[ContextMenu("Saca Foto")]
	void Screenshoot() {

		// Values of zero or less are raised to 1, which captures at normal resolution.
		if (qualityMultiplier <= 0)
			qualityMultiplier = 1;

		ScreenCapture.CaptureScreenshot("Screenshoots/"+pictureName+"_"+pictureNmbr+".png", qualityMultiplier);
		// The counter lives only on this instance and starts at 0 each session, so later captures
		// with the same name overwrite earlier files.
		pictureNmbr++;
	}

	void Update() {
		if (Input.GetKeyDown (KeyCode.C)) {
			Screenshoot ();
		}
	}
}
