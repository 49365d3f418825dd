/*
 * A trigger volume that calls onEnter when a collider tagged Player enters. It calls onStay on
 * each physics step that collider stays inside. It passes itself, so a listener can read id and
 * nextId.
 */
using UnityEngine;

public class DetectLaps : MonoBehaviour
{
    public System.Action<DetectLaps> onStay;
    public System.Action<DetectLaps> onEnter;
    public int id;
    public int nextId;
    #region MonoBehaviour
    void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            if (onStay != null)
            {
                onStay(this);
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            if (onEnter != null)
            {
                onEnter(this);
            }
        }
    }
    #endregion
}
