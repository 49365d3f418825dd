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
		Dictionary<string, Dictionary<SceneDataSO.LanguagesEnum, int>> dictionary = new Dictionary<string, Dictionary<SceneDataSO.LanguagesEnum, int>>();
		foreach (KeyValuePair<string, SceneDataSO.SceneCommentary> commentary in commentaries)
		{
			Dictionary<SceneDataSO.LanguagesEnum, int> dictionary2 = new Dictionary<SceneDataSO.LanguagesEnum, int>();
			bool flag = false;
			foreach (SceneDataSO.CommentaryPerLanguage commentaryPerLanguage in commentary.Value.CommentaryPerLanguageList)
			{
				if (!dictionary2.ContainsKey(commentaryPerLanguage.languageID))
				{
					dictionary2.Add(commentaryPerLanguage.languageID, 1);
					continue;
				}
				dictionary2[commentaryPerLanguage.languageID]++;
				flag = true;
			}
			if (flag)
			{
				dictionary.Add(commentary.Key, dictionary2);
			}
		}
		// Nothing is logged when there are no duplicates.
		if (dictionary.Count <= 0)
		{
			return;
		}
		string text = "";
		foreach (KeyValuePair<string, Dictionary<SceneDataSO.LanguagesEnum, int>> item in dictionary)
		{
			text += "------------\n";
			text = text + "Error on key: " + item.Key + " \n";
			foreach (KeyValuePair<SceneDataSO.LanguagesEnum, int> item2 in item.Value)
			{
				if (item2.Value > 1)
				{
					text = text + item2.Key + ": " + item2.Value + "\n";
				}
			}
		}
		Debug.Log(text);
	}
}
