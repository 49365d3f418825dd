/*
 * Toggles the target's active state every updateRate seconds, and a random start offset keeps
 * copies out of step.
 */
using UnityEngine;

public class Testin_TurnOnOFFUIText : MonoBehaviour
{
    float timer;
    public float updateRate = 0.50f;

    public GameObject turnOnOfObject;

    void Awake()
    {
        timer += Random.Range(0.0f, 0.90f);
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;

        if (timer >= updateRate)
        {
            // Setting the timer to zero drops any overshoot past updateRate.
            timer = 0f;

            turnOnOfObject.SetActive(!turnOnOfObject.activeSelf);
        }
    }
}
