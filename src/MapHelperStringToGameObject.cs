/*
 * Serializable entry pairing a scene name with a highlight object and a tab ID.
 */
using UnityEngine;

[System.Serializable]
public class MapHelperStringToGameObject
{
	public string name;

	public GameObject highlight;

	public string tabID;
}
