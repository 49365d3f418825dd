/*
 * Inspector button that walks every Animator found by Resources.FindObjectsOfTypeAll, including
 * inactive ones. For each clip of each Animator's controller, it appends every animation event as
 * a "functionName:stringParameter" line to a local string.
 */
using Sirenix.OdinInspector;
using UnityEngine;

public class DetectSceneSFXS : MonoBehaviour
{
    [Button("Get List of Animation Events")]
    void Test()
    {

        string div = "";
        var a = Resources.FindObjectsOfTypeAll(typeof(Animator));

        foreach (Animator q in a)
        {
            foreach (AnimationClip animationClip in q.runtimeAnimatorController.animationClips)
            {
                foreach (AnimationEvent animationEvent in animationClip.events)
                {
                    div += animationEvent.functionName + ":" + animationEvent.stringParameter;
                    div += "\n";
                }
            }
        }
        
    }
}
