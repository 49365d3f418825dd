/*
 * Keeps one Rewired InputManager alive across scene loads: the first instance to wake keeps itself
 * and caches its InputManager, and later copies are destroyed.
 */
using Rewired;
using UnityEngine;

public class RewiredInputManagerSingletonFix : MonoBehaviour
{
    protected static RewiredInputManagerSingletonFix instance = null;
    protected static InputManager inputManager = null;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
            // Only root objects persist through DontDestroyOnLoad, so the object is unparented
            // first.
            transform.SetParent(null);
            DontDestroyOnLoad(gameObject);
            inputManager = GetComponent<InputManager>();
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    public static InputManager GetInputManager()
    {
        return inputManager;
    }
}
