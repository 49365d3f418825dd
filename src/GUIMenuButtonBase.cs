using Rewired.UI;
using TS;
using TS.Framework;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Empty base class with no members.
/// </summary>
public class GUIMenuButtonBase : MonoBehaviour
{
}
