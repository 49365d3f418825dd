/*
 * Asset holding weapon definitions; PopulateData replaces the list with a new list filled from the
 * given items' Weapons.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptableObjects/GameItems/GameItemCollection")]
public class GameItemsSO : ScriptableObject
{
    public List<SceneDataSO.GameItem_Weapon> weapons;

    public void PopulateData(SceneDataSO.GameItems items)
    {
        weapons = new List<SceneDataSO.GameItem_Weapon>(items.Weapons);
    }
}
