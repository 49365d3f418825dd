using UnityEngine;

/// <summary>
/// Script que destroza el LoadTestManager y se lo carga para que no moleste
/// </summary>
public class LoadCancelManager : MonoBehaviour
{
    private GameObject _gameObject;
    public static bool isCancelLoadingScenes = false;
	
	void Start () 
	{
        // Static flag, so it stays set for the rest of the session once any instance starts.
        isCancelLoadingScenes = true;
	    // Find returns null when no object has this name; Destroy then has nothing to act on.
	    _gameObject = GameObject.Find("LoadTestManager");
        GameObject.Destroy(_gameObject);
    }
}
