/*
 * Plays a state on one animator, picked by index. stateNames pairs with animators by position, and
 * an index outside either list throws.
 */
using System.Collections.Generic;
using UnityEngine;

public class TriggerAnimationsAnimatorEvent : MonoBehaviour
{
    public List<Animator> animators;
    public List<string> stateNames;
    
    public void TriggerAnimator(int clipID)
    {
        animators[clipID].Play(stateNames[clipID]);
    }
}
