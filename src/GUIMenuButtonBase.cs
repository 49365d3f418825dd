/*
 * Declares an empty MonoBehaviour component with no fields or behaviour of its own.
 */
using TS;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUIMenuButtonBase : MonoBehaviour
{
}
