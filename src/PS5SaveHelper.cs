/*
 * Runs a caller's coroutine on this component and calls a completion action once that coroutine
 * has finished.
 */
using System.Collections;
using UnityEngine;
public class PS5SaveHelper : MonoBehaviour
{
    public void Start()
    {
        Debug.Log("PS5SaveHelper - start");
    }

    public void StartSaveDataCoroutine(IEnumerator routine, System.Action OnProcessFinished)
    {
        Debug.Log("PS5SaveHelper - StartSaveDataCoroutine - calling coroutine");
        StartCoroutine(ProcessCoroutine(routine, () =>
        {
            Debug.Log("StartSaveDataCoroutine - 1rst message received");
            OnProcessFinished?.Invoke();
        }));
    }

    IEnumerator ProcessCoroutine(IEnumerator routine, System.Action onProcessCompleted)
    {
        Debug.Log("starting ProcessCoroutine");
        // Yielding on the nested coroutine waits until it completes, so the callback fires only
        // after the whole routine. If this object is deactivated or destroyed first, the
        // coroutines stop and no callback is sent.
        yield return StartCoroutine(routine);
        Debug.Log("ProcessCoroutine COMPLETED!!!!, sending message");
        onProcessCompleted?.Invoke();
    }
}
