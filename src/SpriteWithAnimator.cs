/*
 * Shows an animator's object when the animation starts. It hides the object again and reports
 * completion only when OnAnimEnd is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpriteWithAnimator : GuiFxAnimation
{
    public Animator animator;

    void Awake()
    {
        animator.gameObject.SetActive(false);
    }
    protected override void StartAnimation()
    {
        animator.gameObject.SetActive(true);
    } 

    public void OnAnimEnd()
    {
        animator.gameObject.SetActive(false);
        OnEndAnim();
    }
}
