/*
 * Holds one language's item description text; the constructor sets only the language and leaves
 * the text empty.
 */
using System;
using Sirenix.OdinInspector;

namespace TS.Items
{
    [Serializable]
    public class ItemDescription
    {
        public SceneDataSO.LanguagesEnum languageID;
        [MultiLineProperty(2)]
        public string description;

        public ItemDescription(SceneDataSO.LanguagesEnum lang)
        {
            languageID = lang;
        }
    }
}
