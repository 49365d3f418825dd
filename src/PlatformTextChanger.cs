/*
 * At Start, writes pcText into either the TextMeshProUGUI or the legacy Text component on this
 * object, as chosen by container. If the chosen component is missing, it logs a warning and leaves
 * the text unchanged.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Component = UnityEngine.Component;
using PlatformLanguagesMap = System.Collections.Generic.Dictionary<SceneDataSO.LanguagesEnum, string>;

public class PlatformTextChanger : MonoBehaviour
{
    public enum TypeOfContainer
    {
        UnityText,
        TextMeshPro
    }

    /// <summary>
    /// Only pcText is written. playstationText is not read in this file.
    /// </summary>
    public string pcText = "";
    public string playstationText = "";
    public TypeOfContainer container;
    private TextMeshProUGUI textMeshContainer;
    private Text unityTextContainer;
    // Start is called before the first frame update
    void Start()
    {
        string textToAssing = "";
      textToAssing = pcText;


        AssignTextToContainer(textToAssing);
    }

    /// <summary>
    /// Exactly one branch runs because container holds a single value. The component is looked up
    /// again on each call.
    /// </summary>
    private void AssignTextToContainer(string newText)
    {
        Debug.Log("new text: "+newText);
        if (container == TypeOfContainer.TextMeshPro)
        {
            textMeshContainer = GetComponent<TextMeshProUGUI>();

            if(textMeshContainer == null)
            {
                Debug.LogWarning("Can't change text of null component, please check the component Text Mesh is present in the Gameobject");
                return;
            }
            textMeshContainer.text = newText;
        }

        if(container == TypeOfContainer.UnityText)
        {
            unityTextContainer = GetComponent<Text>();

            if( unityTextContainer == null)
            {
                Debug.LogWarning("Can't change text of null component, please check the component unity text is present in the Gameobject");
                return;
            }

            unityTextContainer.text = newText;

        }
    }
}
