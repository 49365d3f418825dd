/*
 * Maps an item ID to a skin enum value and shows only the meshes of the skin entries with that
 * value, hiding the meshes of every other entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarolineSkinSwitcher : MonoBehaviour
{
    public string defaultItemID = "Costume_A";
    public string steampunkItemID = "Costume_B";
    public string nurseItemID = "NO EXISTE TODAVIA";

    public List<CarolineSkin> skinList;
    public bool isCinematicFBX;

    /// <summary>
    /// The checks run in order with no else, so if two configured IDs are equal the later match
    /// wins; an ID matching none of them falls back to DEFAULT.
    /// </summary>
    public CarolineSkinsEnum EnableSkinWithItemID(string itemID)
    {
        CarolineSkinsEnum skinToEnable = CarolineSkinsEnum.DEFAULT;

        if (itemID==defaultItemID)
        {
            skinToEnable= CarolineSkinsEnum.DEFAULT;
        }
        if (itemID == steampunkItemID)
        {
            skinToEnable = CarolineSkinsEnum.STEAMPUNK;
        }
        if (itemID == nurseItemID)
        {
            skinToEnable = CarolineSkinsEnum.NURSE;
        }

        EnableSkin(skinToEnable);

        return skinToEnable;
    }

    /// <summary>
    /// Hides the meshes of every other skin first and only then shows the chosen skin's, so a mesh
    /// listed under two skins ends up active; if no entry has this id, every listed mesh ends up
    /// hidden.
    /// </summary>
    public void EnableSkin(CarolineSkinsEnum id)
    {
        foreach(CarolineSkin skin in skinList)
        {
            if (skin.id != id)
            {
                foreach (GameObject go in skin.meshes)
                {
                    go.SetActive(false);
                }
            }
            
        }
        foreach (CarolineSkin skin in skinList)
        {
            if (skin.id == id)
            {
                foreach (GameObject go in skin.meshes)
                {
                    go.SetActive(true);
                }
            }

        }
    }
}
