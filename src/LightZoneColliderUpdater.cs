using UnityEngine;

public class LightZoneColliderUpdater : MonoBehaviour
{
	public PlayerCheckForLights playerLightsColliderReference; //the player who set's it here
	private Light parentLight;                                 //the parent light
	private Collider boxCollider;                              //my own collider
	private bool prevState;                                    //trigger exit and enter for my own collider 

	private void Start()
	{
		// Overwritten later by the player's trigger enter, which sets the reference itself.
		playerLightsColliderReference = FindObjectOfType<PlayerCheckForLights>();
		parentLight = this.transform.parent.GetComponent<Light>();
		boxCollider = GetComponent<Collider>();
		prevState = boxCollider.enabled;
	}

	private void Update()
	{
		// The collider follows the light every frame, so a light turned off also stops detecting
		// the player.
		boxCollider.enabled = parentLight.enabled; //set my own collider accordin to the light

		//if enabled == false for my own collider, 
		//clean player reference
		if (prevState != boxCollider.enabled && boxCollider.enabled == false)
		{
			if (playerLightsColliderReference == null)
			{
				Debug.Log("player reference null");
			}
			else
			{
				playerLightsColliderReference.CleanReference(gameObject.GetInstanceID());
			}

		}

		prevState = boxCollider.enabled;
	}

}
