/*
 * A serializable record of one enemy's health, state number, position, last active time and unique
 * id, all filled by the constructor, while EnemyID stays an empty string unless set afterwards.
 */
using UnityEngine;
using System;

[Serializable]
public class EnemySaveData
{
    public float Health;
    public int EnemyState;
    public Vector3 Position;
    public float LastTimeActive;
    public string enemyUID;
    
    public string EnemyID = "";

    public EnemySaveData(float health, int enemyState, Vector3 position, float lastTimeActive, string enemyUID)
    {
        Health = health;
        EnemyState = enemyState;
        Position = position;
        LastTimeActive = lastTimeActive;
        this.enemyUID = enemyUID;
    }

}
