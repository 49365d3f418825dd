/*
 * Accumulates damage dealt to the final boss. Once the total reaches damageThreshold, the boss
 * ignores further damage, every active tentacle shows its weakness, and a timer fires the tentacle
 * cinematic after cinematicDelay seconds. Update runs that timer and lifts the invincibility when
 * it fires. CrawlBack sends all tentacles back, resets the damage, and shows or hides each panel's
 * blocked hintables by whether its tentacle is active. TentacleHurt shows one panel's hintables.
 */
using System.Collections.Generic;
using UnityEngine;

public class FinalBossEnemyListener : EnemyControllerListener
{
    public float damageThreshold = 100f;
    public float cinematicDelay = 1f;
	public List<FinalBossPanelReferences> panelsReferences;
	public List<GameObject> tentacles;
	public List<GameObject> blockedHintables;

	public ActorEvent_TriggerFlow tentaclesOpenCinematicTrigger;
	public GameObject bossGOReference;
	public float currentDamage;
    /// <summary>
    /// Set only by ReceiveDamageHook; Update clears it once the delay has elapsed.
    /// </summary>
    private bool m_runCinematicTimer;
    public float m_timer;
    /// <summary>
    /// True from the threshold hit until the cinematic fires. While set, ReceiveDamageHook returns
    /// before the base hook, so a hit is neither counted nor forwarded.
    /// </summary>
    private bool m_bossInvincible;
    public bool m_tentaclesWeak;

    private void Start()
    {
        m_timer = 0f;
        m_runCinematicTimer = false;

        if (tentacles == null)
        {
            Debug.LogError("tentacles not assigned");
        }

		// Shared hintables start hidden. An empty list logs an error and leaves them as they are.
		SetActiveBlockedHintables(false);
	}

	private void Update()
	{
        if (!m_runCinematicTimer)
        {
            return;
        }

        m_timer += Time.deltaTime;
        // With cinematicDelay 1 at 60 frames per second, the cinematic fires about 60 frames after
        // the threshold hit.
        if(m_timer >= cinematicDelay)
        {
            m_runCinematicTimer = false;
            m_timer = 0f;
            m_bossInvincible = false;
            TriggerCinematic();
        }
    }

	[ContextMenu("Debug show weakness")]
	public void DebugTentacleWeakness()
    {
		m_tentaclesWeak = true;

        foreach (FinalBossPanelReferences fbRef in panelsReferences)
        {
            fbRef.tentacle.GetComponent<TentacleBrain>().ShowWeakness();
        }
    }

    /// <summary>
    /// Matches by reference; a tentacle that belongs to no panel changes nothing.
    /// </summary>
    public void TentacleHurt(GameObject tentacleRef)
    {
        foreach (FinalBossPanelReferences fbRef in panelsReferences)
        {
            if(tentacleRef == fbRef.tentacle)
            {
                fbRef.blockedHintables.SetActive(true);
            }
        }
    }

    public override void ReceiveDamageHook(AttackData attackData)
    {
        if (m_bossInvincible)
        {
            return;
        }

        // With threshold 100, hits of 40, 40 and 30 reach 110 on the third. The total then resets
        // to 0, and the extra 10 is not carried over.
        currentDamage += attackData.Damage;
        if(currentDamage >= damageThreshold)
        {
            m_runCinematicTimer = true;
            m_bossInvincible = true;
            FinalBossBrain fbBrain = bossGOReference.GetComponent<FinalBossBrain>();
            currentDamage = 0;

            foreach (FinalBossPanelReferences fbRef in panelsReferences)
            {
                // Inactive tentacles are skipped, so m_tentaclesWeak stays unchanged if none is
                // active.
                if (fbRef.tentacle.activeInHierarchy)
                {
                    fbRef.tentacle.GetComponent<TentacleBrain>().ShowWeakness();
                    m_tentaclesWeak = true;
                }
            }
        }

        // Runs for every counted hit, including the one that crosses the threshold.
        base.ReceiveDamageHook(attackData);
    }

    public void SetBossDead()
    {
        FinalBossBrain fbBrain = bossGOReference.GetComponent<FinalBossBrain>();
        fbBrain.BossDefeated();
    }

    [ContextMenu("Test")]
	void TriggerCinematic()
    {
        tentaclesOpenCinematicTrigger.ForceOnPlayerEnter();
    }

    public void CrawlBack()
    {
        m_tentaclesWeak = false;
        foreach (FinalBossPanelReferences fbRef in panelsReferences)
        {

            Debug.Log("check tentacle: " + fbRef.tentacle.name);
            fbRef.tentacle.GetComponent<TentacleBrain>().CrawlBack();
            // The reset happens inside the loop, so with an empty panel list the total is left as
            // it was.
            currentDamage = 0;

            // A panel whose tentacle is inactive keeps its blocked hintables shown; panels with an
            // active tentacle hide them.
            if (!fbRef.tentacle.activeInHierarchy)
            {
                fbRef.blockedHintables.SetActive(true);
            }
            else
            {
                fbRef.blockedHintables.SetActive(false);
            }
        }
    }

    private void SetActiveBlockedHintables(bool active)
    {
        if (blockedHintables.Count == 0)
        {
            Debug.LogError("hintables not assigned to enemy listener");
            return;
        }

        foreach (GameObject hintGO in blockedHintables)
        {
            hintGO.SetActive(active);
        }
    }
}
