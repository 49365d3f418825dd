/*
 * Reveals one commentary line at a time in Update, picks a small or large background by text
 * length and starts the line's voice clip if it has one. SetPanel loads a line and sets isPlaying;
 * Update then either reveals it in steps, hiding the unrevealed tail with TextMeshPro's zero-alpha
 * tag, or, with typewriting off, shows it at once and keeps isPlaying true for as long as the
 * reveal would have taken. isPlaying turning false marks the line as finished. Character portraits
 * are the children of the first child of PanelItems.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ViewCommentaryPanel : MonoBehaviour
{
    [SerializeField] private GameObject PanelItems;

    [SerializeField] private TextMeshProUGUI PanelText;
    [SerializeField] private TextMeshProUGUI TextStatus;
    [SerializeField] private string NextText;
    [SerializeField] private string ExitText;
    [SerializeField] private TypewriterTextManager TypewriterTextManager;

    [SerializeField] private RectTransform backgroundBig;
    [SerializeField] private RectTransform backgroundSmall;

    private bool showTypewrite = true;
    private bool noTypewriteTextShowed = false;

    public bool isPlaying = false;
    private int tempCharsPerFrame;
    private float tempSpeed;
    private string fullText;
    private string tempText;
    private int charPosition = 0;
    private float timer = 0f;

    public void InitialSetup()
    {
    }

    public void Open()
    {
        PanelItems.SetActive(true);
    }

    public void EnableCharacterPortraits(bool value = true)
    {
        PanelItems.transform.GetChild(0).gameObject.SetActive(value);
    }

    public void ChangeCharacterPortrait(Sprite newSprite, int index)
    {
        PanelItems.transform.GetChild(0).GetChild(index).GetComponent<Image>().sprite = newSprite;
    }

    public float ChangeActiveCharacter(float currentValue)
    {
        // Maps 1 and 3 to 4, 2 and 4 to 3, and any other value to 0, comparing the floats exactly.
        if (currentValue == 1)
        {
            return 4;
        }
        else if (currentValue == 2)
        {
            return 3;
        }
        else if (currentValue == 3)
        {
            return 4;
        }
        else if (currentValue == 4)
        {
            return 3;
        }

        return 0;
    }

    public void Close()
    {
        if (MusicLooper.instance != null) MusicLooper.instance.SetMusicDucking(false);
        PanelItems.SetActive(false);
    }

    public void Reset()
    {
        PanelText.text = "";
        Close();
    }

    public void SetTempSpeed()
    {
        // Raises the step size to skipTextSpeedMultiplier characters until the next SetPanel
        // restores charsPerFrame.
        tempCharsPerFrame = TypewriterTextManager.skipTextSpeedMultiplier;
    }

    public void PlayNextLineSFX()
    {
        // Stops the voice clip that SetPanel started under the "CurrentDialog" key before the
        // next-line sound plays.
        SFXManagerProxy.Instance.StopMonolithicSFX("CurrentDialog");
        TypewriterTextManager.PlaySFX(global::TypewriterTextManager.SFX.NextLine);
    }

    public void SetPanel(SceneDataSO.BaseSceneCommentary commentaryStruct, bool isLastString, bool showTypewrite = true)
    {
        this.showTypewrite = showTypewrite;
        // The flag is reset only for instant mode, so Update writes the full text once per new
        // line.
        if (!showTypewrite)
            noTypewriteTextShowed = false;

        TextStatus.text = isLastString
            ? ExitText
            : NextText;

        backgroundSmall.gameObject.SetActive(false);
        backgroundBig.gameObject.SetActive(false);

        // A 54-character line uses the small background and a 55-character line the big one; the
        // length includes any markup characters in the text.
        if (commentaryStruct.Text.Length <= 54)
        {
            backgroundSmall.gameObject.SetActive(true);
        }
        else
        {
            backgroundBig.gameObject.SetActive(true);
        }

        PanelText.text = "";

        this.fullText = commentaryStruct.Text;
        charPosition = 0;
        timer = 0f;
        isPlaying = true;
        tempText = "";
        // Each new line starts at the normal step size, undoing any earlier SetTempSpeed.
        tempCharsPerFrame = TypewriterTextManager.charsPerFrame;

        if (!string.IsNullOrEmpty(commentaryStruct.audioDialogID))
        {
            // The clip plays under the "CurrentDialog" key, which PlayNextLineSFX stops.
            SFXManagerProxy.Instance.PlayMonolithicSFX("CurrentDialog", commentaryStruct.audioDialogID, 1f, false, 1f, GlobalSFXManager.SoundChannels.VoiceOver, true);
        }
    }

    public void Update()
    {
        if (isPlaying)
        {
            if (!showTypewrite)
            {
                if (!noTypewriteTextShowed)
                {
                    noTypewriteTextShowed = true;
                    PanelText.text = fullText;
                }
                else
                {
                    // In instant mode the line still counts as playing for secondsToAddChar times
                    // its length; at 0.05 s per character a 40-character line stays playing for
                    // about 2 s.
                    timer += Time.deltaTime;
                    if (timer > TypewriterTextManager.secondsToAddChar * fullText.Length)
                    {
                        isPlaying = false;
                    }
                }
                return;
            }

            if (charPosition < fullText.Length)
            {
                timer += Time.deltaTime;

                // On each elapsed interval the text is rebuilt with the first charPosition
                // characters visible and the rest present but transparent, so the whole line keeps
                // its layout while it is revealed.
                if (timer > TypewriterTextManager.secondsToAddChar)
                {
                    tempText = "";

                    string part1 = fullText.Substring(0, charPosition);
                    string part2 = fullText.Substring(charPosition, fullText.Length - charPosition);
                    tempText = part1 + "<alpha=#00>" + part2;
                    PanelText.text = tempText;

                    // The position advances by the step and is clamped to the length: a
                    // 10-character line with step 3 goes 0, 3, 6, 9, 10, and on the frame after
                    // reaching 10 the plain text is shown and playing stops.
                    charPosition += tempCharsPerFrame;
                    charPosition = Mathf.Min(charPosition, fullText.Length);
                    timer = 0f;

                    // The typing sound is skipped when the text is exactly "DEFAULT COMMENTARY".
                    if (fullText != "DEFAULT COMMENTARY")
                        TypewriterTextManager.PlaySFX(global::TypewriterTextManager.SFX.Typewriter);
                }
            }
            else
            {
                PanelText.text = fullText;
                isPlaying = false;
            }
        }
    }

}
