/*
 * Delegate that supplies GameplayData without taking any arguments.
 */
using UnityEngine;

public delegate GameplayData GetGameplayData();
