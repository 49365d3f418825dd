/*
 * Empty marker attribute; the measuring helper tags its status text fields with it.
 */
using UnityEngine;

public class ShowOnlyAttribute : PropertyAttribute
{
}
