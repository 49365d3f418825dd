/*
 * Asset holding a music list; PopulateData stores a new list copied from the given one rather than
 * the caller's list itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralMusicSO : ScriptableObject
{
	public List<SceneDataSO.GeneralMusic> musicList;

	public void PopulateData(List<SceneDataSO.GeneralMusic> sceneDefinitions)
	{
		musicList = new List<SceneDataSO.GeneralMusic>(sceneDefinitions);
	}
}
