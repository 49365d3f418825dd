/*
 * Drives the loading curtains. StartCurtain and StopCurtain set the custom fade time to startTime
 * or endTime, then start or continue the curtain with no callback. The NoEvents pair calls the
 * manager's event-free start and stop without touching the fade time.
 */
using UnityEngine;

public class InvokeCurtainAnimatorEvent : MonoBehaviour
{
    public float startTime = 2f;
    public float endTime = 2f;

    public void StartCurtain()
    {
        Debug.Log("START CURTAIN!!!");
        LoadingCurtainsManager.SetCustomFadeInOutTime(startTime);
        LoadingCurtainsManager.StartCurtain(null);
    }
    
    
    public void StopCurtain()
    {
        Debug.Log("CONTINUE CURTAIN!!!");
        LoadingCurtainsManager.SetCustomFadeInOutTime(endTime);
        LoadingCurtainsManager.ContinueCurtain(null);
    }
    
    public void StartCurtainNoEvents()
    {
        LoadingCurtainsManager.NoEventsCurtainStart();
    }
    public void StopCurtainNoEvents()
    {
        LoadingCurtainsManager.NoEventsCurtainStop();
    }
}
