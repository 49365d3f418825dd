/*
 * Base view for inspecting an item: it shows a 3D model through m_gui3DObject beside a description
 * text, and can swap that description for a queue of texts revealed letter by letter. Open starts
 * loading the model, and the rest of the setup (handlers, the permanent description, m_isOpen)
 * happens only in the load callback. The SetTemporalTextOnDescription overloads fill m_tempTexts
 * and start the first text. Update then alternates between typing a text through UpdateGradualText
 * and holding it for about one second, and at the end restores the permanent description or leaves
 * text-only mode. m_showDescriptionTexts, set through SetDescriptionTextItems, suppresses
 * description and hint display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;
using static TS.Items.ItemObservation;

public class ViewBaseItemInteraction : MonoBehaviour
{
    protected MenuView m_menuView;
    [SerializeField] protected ImageViewRotation m_imageViewRotation;
    [SerializeField] protected GameObject m_panelItemsParent;

    [SerializeField] protected GameObject m_textPanel;
    [SerializeField] protected GameObject[] m_nonTextPanels;

    [SerializeField] protected Gui3DObject m_gui3DObject;
    [SerializeField] protected TMPro.TextMeshProUGUI m_descriptionText;
    public Action<string> OpenLetterOrBanerEvent;

    public TS.Items.CollectableGuiItem m_currentItem;

    protected string m_permanentDescriptionText;
    protected List<SceneDataSO.BaseSceneCommentary> m_tempTexts;
    public GameObject actionDesctiptionPanel;

    private int m_tempTextIndex;
    private float m_timerTempText;
    private float m_timeTempText = 3f;
    private bool m_isOpen;

    public Action<List<TS.Items.MultiLanguageText>> OpenLetterPanelEvent;
    public Action<string, string, int> ShowHintTextEvent;

    // PRIVATE
    private bool m_showDescriptionTexts = true;

    [FormerlySerializedAs("isPlaying")]
    public bool isPlayingGradual;
    private int tempCharsPerFrame;
    /// <summary>
    /// Delay between revealed characters: 0.03 s, or about 33 characters per second. A frame adds
    /// at most one step, so below about 33 fps the reveal slows to one character per frame.
    /// </summary>
    private float secondsToAddChar = 0.03f;
    private float tempSpeed;
    private string fullText;
    private string tempText;
    private int charPosition;
    private float timer;
    public bool isShowingText;

    public virtual void InitialSetup()
    {

    }


    public virtual void Set(MenuView menuView)
    {
        m_menuView = menuView;
        m_panelItemsParent.SetActive(false);
    }

    public virtual void Reset()
    {
        m_panelItemsParent.SetActive(false);
        m_timerTempText = 0f;
        isShowingText = false;

    }

    /// <summary>
    /// Only letter-popup texts are passed on; a missing text id or any other text type does
    /// nothing.
    /// </summary>
    protected virtual void OnItemTextOpen(string itemId, string textId, int page = 0)
    {
        TS.Items.CollectableText collectableText = m_currentItem.GetText(textId);

        // Usado para letters grabadas
        if (collectableText != null && collectableText.textType == TS.Items.CollectableText.TextType.LETTERPOPUP)
        {
            OpenLetterPanelEvent?.Invoke(collectableText.text);
        }
    }

    //Prepares 3d item prefab and texts and start animation
    public virtual void Open(string itemText, GameObject objectPrefab, TS.Items.CollectableGuiItem item, Action onOpenReady = null)
    {

        m_panelItemsParent.SetActive(true);
        m_gui3DObject.OpenLetterOrCommentEvent = OpenLetterOrBanerEvent;

        // The text panel stays hidden while the model loads and is shown again only from the load
        // callback.
        EnableTextPanel(false);

        m_gui3DObject.SetItem(item.ItemBaseId, objectPrefab, m_imageViewRotation, item, null, () =>
        {

            TurnOffOnlyText();// vuelvo a encender los otros objetos pq no se abren a tiempo

            EnableTextPanel(true);

            m_gui3DObject.OnItemTextOpenEvent = OnItemTextOpen;
            m_gui3DObject.OnHintClick = ShowHintText;

            // TurnOffOnlyText ends by hiding m_panelItemsParent, so the parent is made active
            // again here.
            m_panelItemsParent.SetActive(true);
            m_descriptionText.text = itemText;
            m_permanentDescriptionText = itemText;

            // m_currentItem and m_isOpen are set only after loading finishes, so until then
            // OnItemTextOpen and the temporary-text logic treat the view as closed.
            m_currentItem = item;
            m_isOpen = true;

            if (!m_showDescriptionTexts)
            {
                EnableTextPanel(false);
            }
            onOpenReady?.Invoke();

        });
    }

    //Enable text because maybe item doesnt come with text (like a loader)
    public virtual void TurnOnOnlyText()
    {
        m_panelItemsParent.SetActive(true);
        foreach (var item in m_nonTextPanels)
        {
            item.SetActive(false);
        }
        if (m_showDescriptionTexts)
        {
            EnableTextPanel(true);
        }
    }

    //Disable text because maybe item doesnt come with text (like a loader) and is activated by interaction
    public virtual void TurnOffOnlyText()
    {
        foreach (var item in m_nonTextPanels)
        {
            item.SetActive(true);
        }

        if (m_showDescriptionTexts)
        {
            EnableTextPanel(true);
        }

        m_panelItemsParent.SetActive(false);


    }

    public virtual void Close()
    {
        m_panelItemsParent.SetActive(false);
        m_gui3DObject.Close();
        m_gui3DObject.OnPuzzleItemCompleted = null;
        m_isOpen = false;
    }


    // USED FROM INVENTORY TO SHOW DESCIPTION TEXT
    public virtual void SetTemporalTextOnDescription(List<SceneDataSO.BaseSceneCommentary> tempText)
    {
        if (!m_showDescriptionTexts)
        {
            return;
        }
        // Without an opened item the view switches to text-only mode, and Update later undoes that
        // with TurnOffOnlyText instead of restoring a permanent description.
        if (!m_isOpen)
        {
            TurnOnOnlyText();
        }
        m_panelItemsParent.SetActive(true);
        // The one-second hold timer is set now, but it only counts down after typing ends, because
        // Update checks isPlayingGradual first.
        m_timerTempText = 1f;
        // The list must hold at least one entry, since indexing [0] throws on an empty list.
        m_descriptionText.text = tempText[0].Text;
        m_tempTexts = tempText;

        m_tempTextIndex = 0;
        isShowingText = true;

        // Empieza la animacion del texto letra a letra
        SetNewText(0);
    }

    public virtual void SetTemporalTextOnDescription(List<string> tempText)
    {
        if (!m_isOpen)
        {
            TurnOnOnlyText();
        }
        m_panelItemsParent.SetActive(true);
        m_descriptionText.text = tempText[0];
        m_timerTempText = 1f;

        // Each string is wrapped in a BaseSceneCommentary so that both overloads give Update the
        // same list type.
        var tempList = new List<SceneDataSO.BaseSceneCommentary>();

        foreach (var text in tempText)
        {
            var tempBaseSceneCommentary = new SceneDataSO.BaseSceneCommentary();
            tempBaseSceneCommentary.Text= text;
            tempList.Add(tempBaseSceneCommentary);
        }

        m_tempTexts = tempList;

        m_tempTextIndex = 0;
        isShowingText = true;

        // Empieza la animacion del texto letra a letra
        SetNewText(0);
    }

    /// <summary>
    /// The field index is advanced only by Update.
    /// </summary>
    private void SetNewText(int textIndex)
    {
        // The description is cleared so that nothing from the previous text shows before the first
        // reveal step.
        m_descriptionText.text = "";
        fullText = m_tempTexts[textIndex].Text;

        charPosition = 0;
        timer = 0f;
        isPlayingGradual = true;
        tempText = "";
        tempCharsPerFrame = 1;
    }

    public virtual void Set3dGuiTouch(bool set)
    {
        m_gui3DObject.SetObjectClickable(set);
    }

    /// <summary>
    /// Hiding always works, but showing is refused while description texts are turned off.
    /// </summary>
    public virtual void HideNoLetterItems(bool hide = true)
    {
        if (!hide && !m_showDescriptionTexts)
        {
            return;
        }
        EnableTextPanel(!hide);
    }

    private void EnableTextPanel(bool enable)
    {
        this.m_textPanel.SetActive(enable);
    }

    //hints
    public virtual void ShowHintText(string itemId, string commentaryId, int page = 0)
    {
        if (!m_showDescriptionTexts)
        {
            return;
        }
        ShowHintTextEvent?.Invoke(itemId, commentaryId, page);
    }



    public void Update()
    {
        if (isShowingText)
        {

            if (isPlayingGradual)
            {
                UpdateGradualText();

            }
            else
            {

                // Example with two texts: the first is typed and held for about one second, then
                // index 1 starts typing and the timer is set again. After the second hold the
                // index reaches 2, which equals Count, so the view restores the permanent text if
                // it is open or otherwise leaves text-only mode.
                if (m_timerTempText >= 0f)
                {
                    m_timerTempText -= Time.deltaTime;

                    if (m_tempTexts != null && m_timerTempText < 0f && !isPlayingGradual)
                    {

                        m_tempTextIndex++;
                        if (m_tempTextIndex >= m_tempTexts.Count)
                        {
                            if (m_isOpen)
                            {
                                m_descriptionText.text = m_permanentDescriptionText;
                            }
                            else
                            {
                                TurnOffOnlyText();
                            }
                            isShowingText = false;
                        }
                        else
                        {
                            SetNewText(m_tempTextIndex);
                            m_timerTempText = 1f;
                        }
                    }
                }

            }
        }

    }


    public void UpdateGradualText()
    {
        if (charPosition < fullText.Length)
        {
            timer += Time.deltaTime;
            if (timer >= secondsToAddChar)
            {
                tempText = "";
                string part1 = fullText.Substring(0, charPosition);
                string part2 = fullText.Substring(charPosition, fullText.Length - charPosition);

                // The TextMeshPro alpha tag makes everything after charPosition transparent, so
                // the full text keeps its layout while the characters appear. For "Key" at
                // charPosition 1, the K is visible and "ey" is present but invisible.
                tempText = part1 + "<alpha=#00>" + part2;
                m_descriptionText.text = tempText;

                charPosition += tempCharsPerFrame;
                timer = 0f;
            }

        }
        else
        {
            // Reached once every character is revealed, or at once for an empty text; the plain
            // text replaces the tagged version, and Update moves on to the hold phase.
            m_descriptionText.text = fullText;
            isPlayingGradual = false;
        }
    }

    public bool isOpen
    {
        get
        {
            return m_isOpen;
        }
    }

    public void SetDescriptionTextItems(bool show)
    {
        m_showDescriptionTexts = show;
    }


}
