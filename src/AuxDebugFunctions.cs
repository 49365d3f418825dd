/*
 * An inspector button that ends the music on the first MusicLooper found and then loads the
 * LogosInit scene.
 */
using Sirenix.OdinInspector;
using UnityEngine.SceneManagement;
using UnityEngine;
 
public class AuxDebugFunctions : MonoBehaviour
{
    [Button("Go to Logos")]
    private void Logos()
    {
        FindObjectOfType<MusicLooper>().FinishMusic();
        SceneManager.LoadScene("LogosInit");
    }
}
