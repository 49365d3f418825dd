/*
 * Plays the chosen sound at this object on each collision, named with the instance ID so each
 * shell gets its own entry.
 */
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;

public class ShellBounceScript : MonoBehaviour
{
    [ValueDropdown("GetSFXList")]
    public string sfxID;

    private void OnCollisionEnter(Collision collision)
    {
        SFXManagerProxy.Instance.PlayMonolithicSFXWithLocation("Shell Bounce SFX:" + gameObject.GetInstanceID(), sfxID, gameObject, 1f);
    }

    private IEnumerable GetSFXList()
    {
        yield return null;
    }
}
