/*
 * Holds an enemy's health, chase distance, target and starting state, and converts them to and
 * from EnemySaveData. SetDefaultData seeds the values, SetData restores saved ones, and
 * GenerateSaveData stamps the current time and position.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.SceneManagement;

public class EnemyStats : MonoBehaviour
{
    [Tooltip("The time will the enemy to reset if the player is in another scene")]
    public float resetTime = 25f;
    public float startHealth = 100;
    public float Health = 100;
    public float MaxChaseDistance = 6f;

    [SerializeField] private int m_startStateHash;
    private Vector3 m_startPosition;

    float m_lastTimeActive;

    public GameObject CurrentTarget;

    string m_enemyUID;
    public string EnemyTypeID;

    public void SetupComponent(string enemyUID)
    {
        m_enemyUID = enemyUID;
    }
    public void ApplyDamage(float damage)
    {
        Health -= damage;
    }

    public bool IsDead()
    {
        if (Health <= 0)
        {
            return true;
        }
        return false;
    }

    public void UpdateTarget(GameObject newTarget)
    {
        CurrentTarget = newTarget;
    }

    public void SetDefaultData(SceneDataSO.Enemies defaultEnemy)
    {
        startHealth = defaultEnemy.IntialHealth;
        Health = defaultEnemy.IntialHealth;
        m_startStateHash = defaultEnemy.StartStateHash;
    }

    public void SetData(EnemySaveData data)
    {
        Health = data.Health;
        m_lastTimeActive = data.LastTimeActive;
        // Saved state and position are restored only while the reset time has not passed; saved
        // health applies either way.
        if (!ResetTimeDone())
        {
            m_startStateHash = data.EnemyState;
            this.transform.position = data.Position;
        }
    }

    /// <summary>
    /// With a save at 10, a current time of 40 and resetTime 25, 30 is greater than 25, so the
    /// enemy resets. A dead enemy never resets.
    /// </summary>
    public bool ResetTimeDone()
    {
        if (Time.time - m_lastTimeActive > resetTime && Health > 0)
        {
            return true;
        }
        return false;
    }

    public int StartState
    {
        get => m_startStateHash;
        set => m_startStateHash = value;
    }

    public EnemySaveData GenerateSaveData()
    {
        float health = this.Health;
        m_lastTimeActive = Time.time;
        m_startPosition = this.transform.position;
        string uID = m_enemyUID;

        EnemySaveData saveData = new EnemySaveData(health, m_startStateHash, m_startPosition, m_lastTimeActive, uID);

        return saveData;
    }
}
