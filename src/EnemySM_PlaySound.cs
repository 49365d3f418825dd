/*
 * Plays a sound effect through the enemy brain when an animator state is entered. It can stop that
 * sound when the state exits, or when the animator is about to move into one of a listed set of
 * states. With playMultiple set, one ID is picked at random on entry and kept in multipleTempId,
 * so the per-frame checks and the stop calls refer to the same sound that was started.
 */
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.Serialization;

public class EnemySM_PlaySound : SceneLinkedSMB<EnemyBrain>
{
    private EnemyBrain brain;
    
    [Title("Sound Data")] public string soundID;
    public float delayInSeconds;
    
    [Title("Sound Parameters")] public bool randomPitch;

    public bool playMultiple; //pick one random sound, if true, then soundID must be seperated by "|" sign
    public bool loop;

    [Title("Cancel Settings")] public bool stopOnExit; //if set to true sound will stop on exit!
    public List<string> stopOnTransitionToThisStates = new List<string>();
    public bool cancelPrev; //if same sound is already played, cancel previous instance
    
    /// <summary>
    /// Only OnSLStateEnter sets this, while the update and exit methods read it, so they rely on
    /// entry having run first.
    /// </summary>
    private string multipleTempId; //only used if set to multiple

    private void OnDestroy()
    {
        m_Brain = null;
        brain = null;
        soundID = null;
        
        stopOnTransitionToThisStates?.Clear();
        stopOnTransitionToThisStates = null;
    }

    /// <summary>
    /// Copies the inherited m_Brain into brain, which every state callback below dereferences.
    /// </summary>
    public override void OnStart(Animator animator)
    {
        brain = m_Brain;
    }

    public override void OnSLStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (playMultiple)
        {
            // For example, "hit1|hit2|hit3" splits into three IDs, and the integer Random.Range
            // excludes its upper bound, so an index from 0 to 2 is chosen.
            var ids = soundID.Split('|');
            multipleTempId = ids[Random.Range(0, ids.Length)];
            
            // With randomPitch set, the pitch is a float between 0.9 and 1; otherwise it is
            // exactly 1.
            brain.TriggerSFX(multipleTempId, loop, cancelPrev, randomPitch ? Random.Range(0.9f, 1f) : 1f, delayInSeconds);
        }
        else
            brain.TriggerSFX(soundID, loop, cancelPrev, randomPitch ? Random.Range(0.9f, 1f) : 1f, delayInSeconds);
    }

    public override void OnSLStateNoTransitionUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if(playMultiple)
            brain.CheckForSFX(multipleTempId, animator, stateInfo, layerIndex);
        else
            brain.CheckForSFX(soundID, animator, stateInfo, layerIndex);
    }

    public override void OnSLTransitionToStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (playMultiple)
            brain.CheckForSFX(multipleTempId, animator, stateInfo, layerIndex);
        else
            brain.CheckForSFX(soundID, animator, stateInfo, layerIndex);
    }
    
    public override void OnSLStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateExit(animator, stateInfo, layerIndex);
        
        if (!stopOnExit) 
            return;
        
        if(playMultiple)
            brain.StopStateSFX(multipleTempId);
        else
            brain.StopStateSFX(soundID);
    }
    
    public override void OnSLStatePreExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        base.OnSLStateExit(animator, stateInfo, layerIndex);
        
        if(stopOnTransitionToThisStates.Count <= 0)
            return;

        // Each listed name is checked against the next state, and every match issues its own stop
        // call, so a duplicated name stops the same ID twice.
        foreach (var anim in stopOnTransitionToThisStates)
        {
            if (!animator.GetNextAnimatorStateInfo(layerIndex).IsName(anim))
                continue;

            if(playMultiple)
                brain.StopStateSFX(multipleTempId);
            else
                brain.StopStateSFX(soundID);
        }
    }
}
