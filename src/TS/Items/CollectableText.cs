using System.Collections.Generic;
using UnityEngine;
using Sirenix.OdinInspector;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TS.Items
{
    /// <summary>
    /// Serializable text entry for a collectable, holding its display style, an id and a set of
    /// per-language texts.
    /// </summary>
    [System.Serializable]
    public class CollectableText
    {
        public enum TextType
        {
            NONE,
            LETTERPOPUP,
            BANNER
        }

        /// <summary>
        /// Odin Inspector draws this enum as a row of toggle buttons instead of a dropdown.
        /// </summary>
        [EnumToggleButtons]
        public TextType textType;

        public string TextId; 

        public List<MultiLanguageText> text;

        /// <summary>
        /// Fills text with one empty entry per language, eleven in all, in the order below, so a
        /// new instance already has a slot for each listed language.
        /// </summary>
        public CollectableText()
        {
            List <MultiLanguageText> list = new List<MultiLanguageText>();

            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.EN));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.ES));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.GER));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.FR));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.RU));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.IT));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.POR));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.KR));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.CH));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.JP));
            list.Add(new MultiLanguageText(SceneDataSO.LanguagesEnum.CHT));

            text = list;
        }
    }
}
