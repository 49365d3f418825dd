using UnityEngine;

/// <summary>
/// Runtime button list for switching quality levels, kept across scene loads.
/// </summary>
public class QualitySettingsTest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(this.gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnGUI()
    {
        string[] names = QualitySettings.names;

        GUILayout.BeginVertical();

        for (int i = 0; i < names.Length; i++)
        {
            if (GUILayout.Button(names[i]))
            {
                // The second argument also applies the expensive changes, such as anti-aliasing.
                QualitySettings.SetQualityLevel(i, true);
            }

        }
        GUILayout.EndVertical();
    }
}
