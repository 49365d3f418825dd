/*
 * Asset holding every commentary by key. CheckWrongTexts, which can be run from the inspector's
 * context menu, scans each commentary for languages listed more than once and logs a report.
 */
using System.Collections.Generic;
using UnityEngine;

public class GlobalCommentariesSO : ScriptableObject
{
	public SceneDataSO.SceneCommentaryDict commentaries;

	public void PopulateData(SceneDataSO.SceneCommentaryDict commentariesByScene)
	{
		commentaries = commentariesByScene;
	}

	[ContextMenu("GetWorng setup texts")]
	public void CheckWrongTexts()
	{
		Dictionary<string, Dictionary<SceneDataSO.LanguagesEnum, int>> duplicatesByKey = new Dictionary<string, Dictionary<SceneDataSO.LanguagesEnum, int>>();
		// Languages are counted per key, and a key is kept only if some language appears two or
		// more times.
		foreach (KeyValuePair<string, SceneDataSO.SceneCommentary> commentary in commentaries)
		{
			Dictionary<SceneDataSO.LanguagesEnum, int> countByLanguage = new Dictionary<SceneDataSO.LanguagesEnum, int>();
			bool hasDuplicate = false;
			foreach (SceneDataSO.CommentaryPerLanguage commentaryPerLanguage in commentary.Value.CommentaryPerLanguageList)
			{
				if (!countByLanguage.ContainsKey(commentaryPerLanguage.languageID))
				{
					countByLanguage.Add(commentaryPerLanguage.languageID, 1);
					continue;
				}
				countByLanguage[commentaryPerLanguage.languageID]++;
				hasDuplicate = true;
			}
			if (hasDuplicate)
			{
				duplicatesByKey.Add(commentary.Key, countByLanguage);
			}
		}
		if (duplicatesByKey.Count <= 0)
		{
			return;
		}
		// Each kept key prints a separator, the key, and every language whose count is above 1; a
		// language listed twice logs that language followed by ": 2". Nothing is logged when no
		// key has duplicates.
		string text = "";
		foreach (KeyValuePair<string, Dictionary<SceneDataSO.LanguagesEnum, int>> item in duplicatesByKey)
		{
			text += "------------\n";
			text = text + "Error on key: " + item.Key + " \n";
			foreach (KeyValuePair<SceneDataSO.LanguagesEnum, int> languageCount in item.Value)
			{
				if (languageCount.Value > 1)
				{
					text = text + languageCount.Key + ": " + languageCount.Value + "\n";
				}
			}
		}
		Debug.Log(text);
	}
}
