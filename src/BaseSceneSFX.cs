/*
 * Empty virtual InitSound hook that derived scene sound components can override.
 */
using UnityEngine;

public class BaseSceneSFX : MonoBehaviour
{
    public virtual void InitSound()
    {

    }
}
