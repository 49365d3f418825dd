/*
 * TurnOn and TurnOff set target and swapTarget to opposite active states; an unassigned field is
 * skipped.
 */
using UnityEngine;

public class GameObjectUtilityAnimatorEvent : MonoBehaviour
{
    public GameObject target;
    public GameObject swapTarget;
    public void TurnOn()
    {
        target?.SetActive(true);
        swapTarget?.SetActive(false);
    }

    public void TurnOff()
    {
        target?.SetActive(false);
        swapTarget?.SetActive(true);
    }
}
