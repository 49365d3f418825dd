/*
 * Scrolls a mesh's main texture by tweening a value from 0 to endOffset over time and setting the
 * texture offset to direction times that value times speed.
 */
using Sirenix.OdinInspector;
using UnityEngine;
public class TweenAnimationScrollUV : BaseTweenAnimation
{
    public MeshRenderer mesh;
    public float time = 1f;
    public float endOffset = 10f;

    [HideIf("shouldLoop", true)]
    public int loopCount = -1;

    public float speed;
    public Vector2 direction;

    public override void OnDestroy()
    {
        base.OnDestroy();
        mesh = null;
    }

    public override void RunTween(string data)
    {
        // Any running tween is cancelled first so repeated calls do not stack.
        LeanTween.cancel(currentTween);
        isTweening = true;
        LTDescr obj = LeanTween.value(m_ownGO, scrollUV, 0f, endOffset, time).setOnComplete(()=> isTweening = false);
        if (shouldLoop)
        {
            obj.setLoopCount(-1);
        }
        else
        {
            obj.setLoopCount(loopCount);
        }
        currentTween = obj.id;
    }
    
    private void scrollUV(float val, float ratio)
    { 
        // With direction (1,0), speed 0.5 and endOffset 10, the offset ends at (5,0).
        mesh.material.SetTextureOffset("_MainTex", direction * val * speed);
    }

    public override void EndTween()
    {
        LeanTween.cancel(currentTween);
        base.EndTween();
    }
}
