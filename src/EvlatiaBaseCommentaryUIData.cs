/*
 * Holds one editable commentary line in the visual editor as a text field and three dropdowns for
 * expression, character and alignment. The dropdown options are built from the matching
 * SceneDataSO enums, so a dropdown index picks an enum value in the order Enum.GetValues returns
 * them. SetData loads a line into the row, and EvlatiaVisualEditor reads the row back by index
 * when saving. Context-menu actions move the row among its siblings, clone a blank row just after
 * it, or remove it.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EvlatiaBaseCommentaryUIData : MonoBehaviour
{
    [SerializeField]
    public TMP_InputField text;
    [SerializeField]
    public TMP_Dropdown exp;
    [SerializeField]
    public TMP_Dropdown character;
    [SerializeField]
    public TMP_Dropdown align;

    // Start is called before the first frame update
    void Start()
    {
        UpdateEnums();
    }

    /// <summary>
    /// Replaces each options list instead of appending, so calling this again never duplicates
    /// entries.
    /// </summary>
    public void UpdateEnums()
    {
        exp.options = new List<TMP_Dropdown.OptionData>();

        foreach (SceneDataSO.ExpressionEnum v in System.Enum.GetValues(typeof(SceneDataSO.ExpressionEnum)))
        {
            exp.options.Add(new TMP_Dropdown.OptionData(v.ToString()));
        }

        character.options = new List<TMP_Dropdown.OptionData>();

        foreach (SceneDataSO.CharacterEnum v in System.Enum.GetValues(typeof(SceneDataSO.CharacterEnum)))
        {
            character.options.Add(new TMP_Dropdown.OptionData(v.ToString()));
        }

        align.options = new List<TMP_Dropdown.OptionData>();
        foreach (SceneDataSO.AlignEnum v in System.Enum.GetValues(typeof(SceneDataSO.AlignEnum)))
        {
            align.options.Add(new TMP_Dropdown.OptionData(v.ToString()));
        }
    }

    /// <summary>
    /// The options are rebuilt first so that the indices set below point at existing entries.
    /// Without this, a freshly instantiated row could have empty dropdowns.
    /// </summary>
    public void SetData(string newText, int e, int c, int a)
    {
        UpdateEnums();
        text.text = newText;
        exp.value = e;
        character.value = c;
        align.value = a;
    }

    private void Update()
    {
        
    }

    [ContextMenu("down")]
    public void MoveDown()
    {
        // Sibling order is the order in which the editor saves rows, so moving a row changes its
        // position in the saved commentary list.
        transform.SetSiblingIndex(transform.GetSiblingIndex()+1);
    }

    [ContextMenu("up")]
    public void MoveUp()
    {
        transform.SetSiblingIndex(transform.GetSiblingIndex() - 1);
    }

    [ContextMenu("Insert Here")]
    public void InsertHere()
    {
        // Clones this whole row, including its current values, under the same parent. The SetData
        // call below then blanks the clone to empty text and the first option of each dropdown.
        EvlatiaBaseCommentaryUIData newData = GameObject.Instantiate(this.gameObject,transform.parent).GetComponent<EvlatiaBaseCommentaryUIData>();
        newData.gameObject.transform.SetSiblingIndex(this.gameObject.transform.GetSiblingIndex() + 1);
        newData.SetData("", 0, 0, 0);
    }

    [ContextMenu("delete")]
    public void Delete()
    {
        // Unity defers Destroy to the end of the frame. Deactivating and unparenting first removes
        // the row from its parent at once, so a save in the same frame will not read it.
        gameObject.SetActive(false);
        transform.SetParent(null);
        Destroy(gameObject);
    }
}
