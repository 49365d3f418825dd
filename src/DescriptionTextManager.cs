/*
 * Shows description text by cloning a prefab under a canvas, with only one text live at a time.
 * CreateText replaces the current text, and CreateListOfTexts chains several texts through each
 * text's final callback. OnSceneExit turns typewriting off and cleans up whatever text is showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DescriptionTextManager : MonoBehaviour {
    public DescriptionText currentText = null;
    public GameObject baseDescriptionTextCenter = null;
    public GameObject baseDescriptionTextLeft = null;
    public bool showTypewrite = true;
    public GameObject alternateCanvas = null;

    /// <summary>
    /// Creates a new text.
    /// If another text already exists, it will be removed.
    /// </summary>
    public void CreateText(string text, TextAlignment align, bool openInAlternateCanvas = false, Action callback = null, float waitCallback = 0, bool showTypewrite = true) {
        // The field keeps the latest call's choice, so OnSceneExit can later turn it off.
        this.showTypewrite = showTypewrite;

        // Destroy previous text
        if (currentText != null && currentText.gameObject != null) {
            // The old text is cleaned up before the new prefab is instantiated, so two texts never
            // overlap.
            currentText.CleanUp();
        }

        // Instantiate text and initialize it
        GameObject text_object = align == TextAlignment.Center ? baseDescriptionTextCenter : baseDescriptionTextLeft;
        GameObject parent = openInAlternateCanvas ? alternateCanvas : this.gameObject;
        var new_text_object = Instantiate(text_object, parent.transform);
        currentText = new_text_object.GetComponent<DescriptionText>();
        currentText.finalCallback = callback;
        currentText.lingeringTime = waitCallback;
        currentText.SetupText(text, showTypewrite);
    }

    /// <summary>
    /// The list must hold at least one string. Each text's callback removes the shown head and
    /// recurses, so only the last text gets the caller's callback. For example, with [A, B, C], A
    /// shows first; its callback leaves [B, C] and shows B; then C shows and carries the original
    /// callback. Typewriting is not passed on, so every text here uses the default, true.
    /// </summary>
    public void CreateListOfTexts(List<string> textList, TextAlignment align, bool openInAlternateCanvas = false, Action callback = null, float waitCallback = 2) {
        // Working on a copy keeps RemoveAt from altering the caller's list.
        List<string> texts = new List<string>(textList);
        if (texts.Count == 1) {
            this.CreateText(texts[0], align, openInAlternateCanvas, callback, waitCallback);
        } else {
            this.CreateText(texts[0], align, openInAlternateCanvas, () => {
                texts.RemoveAt(0);
                this.CreateListOfTexts(texts, align, openInAlternateCanvas, callback, waitCallback);
            }, waitCallback);
        }
    }

    public void OnSceneExit() {
        showTypewrite = false;
        if (currentText) {
            currentText.CleanUp();
            currentText = null;
            GameObject.Destroy(currentText);
        }
    }
}
