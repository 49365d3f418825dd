/*
 * Starts a curtain transition and reports its end through a bool callback.
 */
using System;
using UnityEngine;

public interface ILoadingScreenSceneManager
{
    void LaunchCurtain(Action<bool> onCurtainEndCallback);
}
