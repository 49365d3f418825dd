/*
 * Adds a TextMeshPro text field to OptionMenuButton, with no behaviour of its own.
 */
using TMPro;
using UnityEngine;

public class CustomLanguageOptionButton : OptionMenuButton
{
    public TextMeshProUGUI languageText;
}
