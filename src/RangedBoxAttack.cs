/*
 * Weapon that moves its own object along a LeanTween spline and deals damage to the first matching
 * target it touches. Attack builds the path from the inspector points or as an arc to a given
 * position, then shows the object, starts the tween and plays the particles. When the tween ends
 * the object is hidden and sent back to the start of the path.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RangedBoxAttack : FireWeaponBehaviour
{
    [SerializeField]
    private WeaponOwnerInterface owner;
    [SerializeField]
    private GameObject ownerGO;
    [SerializeField]
    private ParticleSystem particleEffect;

    private bool playerHit;

    public float time;
    public List<Transform> points;
    private List<Vector3> curvePoints;
    private LTSpline curve;
    LTDescr atackAnim;
    
    private GameObject m_ownGO;
    /// <summary>
    /// Limits each attack to a single hit. Attack resets this flag.
    /// </summary>
    private bool allreadyhit = false;

    private void Awake()
    {
        m_ownGO = gameObject;
    }

    private void OnDestroy()
    {
        owner = null;
        ownerGO = null;
        particleEffect = null;
        points?.Clear();
        points = null;
        curvePoints?.Clear();
        curvePoints = null;
        curve = null;
    }

    protected override void Start()
    {
        owner = ownerGO.GetComponent<WeaponOwnerInterface>();
        // The enum name is cached here for the tag comparisons in OnTriggerEnter.
        m_whatCanHitString = m_whatCanHit.ToString();
        if(points == null)
        {
            Debug.LogError("No curve points added, please add some");
        }
        // The object stays hidden until Attack switches it on.
        gameObject.SetActive(false);
        particleEffect.Stop();
    }

    private void CreateCurve()
    {
        curvePoints = points.Select(x => x.position).ToList();
        // The first and last points are doubled because LTSpline treats its end points as control
        // points. Example: points A,B,C become A,A,B,C,C, so the path runs from A to C.
        curvePoints.Insert(0, curvePoints[0] );
        curvePoints.Add(curvePoints[curvePoints.Count - 1]);

        curve = new LTSpline(curvePoints.ToArray());
    }

    private void CreateDynamicCurve(Vector3 endPosition)
    {
        curvePoints = new List<Vector3>();
        Vector3 start = transform.position;
        curvePoints.Add(start);
        // The start is doubled and the end is doubled below, for the same control-point reason as
        // in CreateCurve.
        curvePoints.Add(start);
        // Example: start (0,0,0) and end (4,0,0) give middle (2,1,0), an arc that rises one unit
        // above the starting height.
        Vector3 middle = (start + endPosition) / 2;
        middle.y = start.y + 1;
        curvePoints.Add(middle);
        curvePoints.Add(endPosition);
        curvePoints.Add(endPosition);

        curve = new LTSpline(curvePoints.ToArray());
    }
    
    public override void Attack(Vector3? endPosition = null)
    {
        // With no target the fixed inspector path is used; otherwise an arc is built from the
        // current position to the target.
        if (endPosition == null)
        {
            CreateCurve();  
        }
        else 
        {
            CreateDynamicCurve(endPosition.Value);
        }
        allreadyhit = false;
        playerHit = false;
        gameObject.SetActive(true);
        // On completion the object is hidden and moved to curve.point(0), ready for the next
        // attack.
        atackAnim = LeanTween.moveSpline(m_ownGO, curve, time).setOnComplete(()=> {
            atackAnim = null;
            gameObject.SetActive(false);
            gameObject.transform.position = curve.point(0);
        });
        particleEffect.Play();
    }

    public override void StopAttack()
    {
        base.StopAttack();
        particleEffect.Stop();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Further trigger contacts are ignored once this attack has hit.
        if (allreadyhit)
            return;

        if (other.CompareTag(m_whatCanHitString))
        {
            if (m_whatCanHit == WhatCanHit.Player)
            {
                // Player damage is sent by method name through SendMessage, while enemy damage
                // calls EnemyBrain directly.
                other.SendMessage("ReceiveDamage", BuildAttackInfo());
                allreadyhit = true;
            }

            if (m_whatCanHit == WhatCanHit.Enemy)
            {
                other.gameObject.GetComponent<EnemyBrain>().ReceiveDamage(BuildAttackInfo());
                allreadyhit = true;
            }
        }
    }

    public override void GamePause(bool pause = true)
    {
        base.GamePause(pause);
        if (pause)
        {
            particleEffect.Pause();
            // atackAnim is null when no tween is running, so there is nothing to pause.
            atackAnim?.pause();
        }
        else
        {
            // Particles are resumed only if they were paused, so an effect that was stopped is not
            // restarted.
            if (particleEffect.isPaused)
                particleEffect.Play();
            atackAnim?.resume();
        }
    }
}
