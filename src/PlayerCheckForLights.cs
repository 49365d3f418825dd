using System.Collections.Generic;
using UnityEngine;

/*Associate to player!*/
public class PlayerCheckForLights : MonoBehaviour
{
	public PlayerMovement player; //player movement script
	
	public  int count; //count of current lights that interact with the player

	/*Dictionary with the unique instance id of the gameobject with the collider
	 * and the gameobject*/
	Dictionary<int, GameObject> references = new Dictionary<int, GameObject>();

	private void OnTriggerEnter(Collider other)
	{
		int id = other.gameObject.GetInstanceID();


		if (references.ContainsKey(id))
		{
			// Assigning over an existing key keeps a repeat enter from throwing.
			references[id] = other.gameObject;
		}

		else
		{
			references.Add(id, other.gameObject);
		}

		// Every trigger the player enters must have a LightZoneColliderUpdater, or this line
		// throws.
		other.gameObject.GetComponent<LightZoneColliderUpdater>().playerLightsColliderReference = this;

	}


	private void OnTriggerExit(Collider other)
	{
		int id = other.gameObject.GetInstanceID();
		if (references.ContainsKey(id))
		{
			references.Remove(id);
		}
	}

	public void CleanReference(int instanceID)
	{
		if (references.ContainsKey(instanceID))
		{
			references.Remove(instanceID);
		}
	}

	private void Update()
	{
		count = references.Count;



		// Evaluated before the cleanup below, so an inactive or destroyed light zone counts for
		// one more frame.
		player.isInLightZone = references.Count > 0;//is the count of referenced lights bigger than zero?


		/*clean references with gameobjects that are null and inactive*/
		List<int> keysToClean = new List<int>();
		foreach (KeyValuePair<int, GameObject> kV in references)
		{
			if (kV.Value == null || kV.Value.activeInHierarchy == false)
			{
				keysToClean.Add(kV.Key);
			}
		}

		foreach (int keyToClean in keysToClean)
		{
			references.Remove(keyToClean);
		}
	}

}
