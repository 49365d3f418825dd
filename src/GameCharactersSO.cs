/*
 * An asset holding the character list; PopulateData stores the given list itself rather than a
 * copy.
 */
using System.Collections.Generic;
using UnityEngine;

public class GameCharactersSO : ScriptableObject
{
    public List<SceneDataSO.Character> characters;

    public void PopulateData(List<SceneDataSO.Character> charsList)
    {
        this.characters = charsList;
    }
}
