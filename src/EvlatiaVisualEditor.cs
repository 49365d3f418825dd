/*
 * Edits the general commentaries stored in a SceneDataSO. Setup fills a language dropdown from the
 * language enum and a commentary dropdown with the IDs that have an entry for the selected
 * language, sorted by text. UpdateCurrentCommentary first saves the rows on screen under the
 * previously shown commentary and language (oldId, oldLang). It then destroys those rows and
 * instantiates one EvlatiaBaseCommentaryUIData row per stored line. The template row is a child of
 * the row container, so every pass over the container detaches it first and reattaches it
 * afterwards. Only instantiated rows are destroyed or saved.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EvlatiaVisualEditor : MonoBehaviour
{

    public SceneDataSO AllScenesData;
    public GameObject GeneralCommentaryView;
    public GameObject SceneCommentaryView;
    public GameObject AllScenesDataConfigView;
    public EvlatiaBaseCommentaryUIData BaseCommentaryPrefab;

    public TMP_Dropdown commentaryDropdown;
    public TMP_Dropdown languageDropdown;

    public int oldId;
    public int oldLang;

    private void Start()
    {
        GeneralCommentaryView.SetActive(false);
        SceneCommentaryView.SetActive(false);
        AllScenesDataConfigView.SetActive(true);
        Setup();
    }

    public void LoadSceneData()
    {
    }

    public void Setup()
    {
        commentaryDropdown.options = new List<TMP_Dropdown.OptionData>();
        languageDropdown.options = new List<TMP_Dropdown.OptionData>();

        foreach (SceneDataSO.LanguagesEnum v in System.Enum.GetValues(typeof(SceneDataSO.LanguagesEnum)))
        {
            languageDropdown.options.Add(new TMP_Dropdown.OptionData(v.ToString()));
        }

        // Each commentary is listed once for each of its per-language entries that matches the
        // selected language index. A commentary with no such entry is only logged.
        foreach (KeyValuePair<string, SceneDataSO.SceneCommentary> v in AllScenesData.globalComments.commentaries)
        {
            string key = v.Key;
            SceneDataSO.SceneCommentary data = v.Value;
            bool IsBroken = true;
            foreach (SceneDataSO.CommentaryPerLanguage comm in data.CommentaryPerLanguageList)
            {
                if((int)comm.languageID == languageDropdown.value)
                {
                    commentaryDropdown.options.Add(new TMP_Dropdown.OptionData(data.CommentaryID));
                    IsBroken = false;
                }
            }
            if(IsBroken)
            {
                Debug.Log("COMENTARIO ROTO!!!!!");
            }
        }

        // oldId and the dropdown value index into this sorted list, so options must not be
        // reordered after rows are loaded.
        commentaryDropdown.options = commentaryDropdown.options.OrderBy(x => x.text).ToList();

        // Nothing has been shown yet, so the old selection is reset and the first load skips
        // saving.
        oldId = 0;
        oldLang = 0;
        UpdateCurrentCommentary(false);
    }

    private void Update()
    {
        
    }

    /// <summary>
    /// Called after the user changes either dropdown. At that point the dropdown values already
    /// hold the new choice, and oldId/oldLang still hold the one on screen.
    /// </summary>
    public void UpdateCurrentCommentary(bool save = true)
    {
        Debug.Log("Here?");
        if (save)
        {
            SaveChangesToCurrentCommentaryInSceneData(true);
        }
        // The option text is the commentary key passed to GetGeneralCommentary.
        string path = commentaryDropdown.options[commentaryDropdown.value].text;

        SceneDataSO.SceneCommentary generalCommentary = AllScenesData.GetGeneralCommentary(path);
        GameObject baseObj = BaseCommentaryPrefab.transform.parent.gameObject;
        // Detaching the template keeps it out of the destroy loop, so it survives to be cloned
        // below.
        BaseCommentaryPrefab.transform.SetParent(null);
        foreach (Transform item in baseObj.transform)
        {
            Destroy(item.gameObject);   
        }
        
        BaseCommentaryPrefab.transform.SetParent(baseObj.transform);

        // Loops over a copy of the list, so the stored list itself is not enumerated while rows
        // are built from it.
        foreach (SceneDataSO.CommentaryPerLanguage comm in new List<SceneDataSO.CommentaryPerLanguage>(generalCommentary.CommentaryPerLanguageList))
        {
            if ((int)comm.languageID == languageDropdown.value)
            {
                foreach (SceneDataSO.BaseSceneCommentary text in comm.CommentaryList)
                {
                    EvlatiaBaseCommentaryUIData data = Instantiate(BaseCommentaryPrefab.gameObject, baseObj.transform).GetComponent<EvlatiaBaseCommentaryUIData>();
                    data.SetData(text.Text, (int)text.Expression, (int)text.Character, (int)text.Align);
                    Debug.Log("Texto:" + text.Text);
                    Debug.Log((int)text.Expression);
                    Debug.Log((int)text.Character);
                    Debug.Log((int)text.Align);
                    data.gameObject.SetActive(true);
                }
            }
        }

        // Recording the selection here lets the next call save under what was shown. Example:
        // showing option 2 and switching to 5 saves the rows under option 2's key, then loads
        // option 5.
        oldId = commentaryDropdown.value;
        oldLang = languageDropdown.value;
    }

    public void UpdateButNotSave()
    {
        UpdateCurrentCommentary(false);
    }

    /// <summary>
    /// With old set, edits are saved under the last loaded commentary and language. Otherwise they
    /// go under the current dropdown selection.
    /// </summary>
    public void SaveChangesToCurrentCommentaryInSceneData(bool old = false)
    {
        Debug.Log("Guardando Cambios!!!");
        string key = "";
        SceneDataSO.LanguagesEnum langId = SceneDataSO.LanguagesEnum.EN;

        if (old)
        {
            key = commentaryDropdown.options[oldId].text;
            langId = (SceneDataSO.LanguagesEnum)oldLang;
        }
        else
        {
            key = commentaryDropdown.options[commentaryDropdown.value].text;
            langId = (SceneDataSO.LanguagesEnum)languageDropdown.value;

        }
        GameObject baseObj = BaseCommentaryPrefab.transform.parent.gameObject;
        // The template is detached so the loop reads only instantiated rows. Each remaining child
        // must carry EvlatiaBaseCommentaryUIData.
        BaseCommentaryPrefab.transform.SetParent(null);
        SceneDataSO.CommentaryPerLanguage lang = new SceneDataSO.CommentaryPerLanguage(langId);
        lang.CommentaryList = new List<SceneDataSO.BaseSceneCommentary>();
        foreach (Transform item in baseObj.transform)
        {
            
            SceneDataSO.BaseSceneCommentary data = new SceneDataSO.BaseSceneCommentary();

            EvlatiaBaseCommentaryUIData baseText = item.gameObject.GetComponent<EvlatiaBaseCommentaryUIData>();
            data.Text = baseText.text.text;
            data.Expression = (SceneDataSO.ExpressionEnum)baseText.exp.value;
            data.Align = (SceneDataSO.AlignEnum)baseText.align.value;
            data.Character = (SceneDataSO.CharacterEnum)baseText.character.value;
            lang.CommentaryList.Add(data);
        }
        BaseCommentaryPrefab.transform.SetParent(baseObj.transform);

        // Replaces the stored list for this key and language with a new list built from the rows
        // in sibling order.
        AllScenesData.SetGeneralCommentaryPerLanguage(key, langId, lang);
    }

    /// <summary>
    /// Selects the first commentary in the sorted list.
    /// </summary>
    [ContextMenu("WTF")]
    private void ResetCommentaryDropdown()
    {
        commentaryDropdown.value = 0;
    }
}
