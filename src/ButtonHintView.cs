/*
 * Shows or hides one assigned GameObject on request and drops the reference when destroyed.
 */
using UnityEngine;

public class ButtonHintView : MonoBehaviour
{
    public GameObject Object;

    private void OnDestroy()
    {
        Object = null;
    }

    public void Open()
    {
        Object.SetActive(true);
    }

    public void Close()
    {
        Object.SetActive(false);
    }
    
}
