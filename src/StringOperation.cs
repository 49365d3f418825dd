/*
 * String comparison choices: equal or not equal, with EQUAL as the default.
 */
using UnityEngine;

public enum StringOperation
{
    EQUAL,
    NOTEQUAL
}
