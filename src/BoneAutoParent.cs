/*
 * On Awake, moves this object under the first-found-last bone in PlayerRig's hierarchy whose name
 * equals boneName; it stays where it is if there is no rig or no match.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class BoneAutoParent : MonoBehaviour
{
    public GameObject PlayerRig;
    public string boneName;

    private void Awake()
    {
        Transform t = null;

        if (PlayerRig == null)
            return;

        // Each match overwrites t, so with duplicate bone names the last one found wins.
        foreach (var item in PlayerRig.GetComponentsInChildren<Transform>())
        {
            if(string.Equals(item.gameObject.name, boneName))
                t = item;
            
        }

        if(t != null)
            transform.SetParent(t);
    }
}
