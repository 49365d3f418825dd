/*
 * Serializable player state for saves: health and whether the lantern is acquired and switched on.
 */
using UnityEngine;

[System.Serializable]
public class PlayerSaveData
{
    public float Health;
    public bool adquiredLantern;
    public bool lanternState;

    public PlayerSaveData(float health, bool adquired, bool state)
    {
        this.Health = health;
        this.adquiredLantern = adquired;
        this.lanternState = state;
    }

    public PlayerSaveData()
    {
    }
}
