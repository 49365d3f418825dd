/*
 * Waits 0.2 seconds in a coroutine started from Start, then loads "MenuInit" in single mode,
 * replacing the loaded scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class XboxTesting : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(ChangeScene());
    }

    IEnumerator ChangeScene()
    {
        yield return new WaitForSeconds(0.2f);

        SceneManager.LoadScene("MenuInit");
    }
}
