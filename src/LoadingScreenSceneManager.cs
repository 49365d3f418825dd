/*
 * Reports the curtain as finished at once, by calling the callback with true synchronously.
 */
using System;
using UnityEngine;

public class LoadingScreenSceneManager : MonoBehaviour, ILoadingScreenSceneManager
{
	private void Start()
	{
		
	}

	private void Update()
	{
		
	}
	
	public void LaunchCurtain(Action<bool> onCurtainEndCallback)
	{
	    onCurtainEndCallback(true);
	}
}
