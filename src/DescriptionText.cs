/*
 * Shows one line of text in a TextMeshPro label and then removes itself. SetupText resets the
 * state, fades in the background's transition effect and sets isActive, so Update calls UpdateText
 * every frame. In typewriter mode UpdateText uncovers characters step by step. Otherwise the text
 * is shown at once and kept up for a matching time. Once the text is done, isActive is cleared and
 * a LeanTween delay is started; when it completes, the GameObject is destroyed and finalCallback
 * runs. CleanUp ends that delay early.
 */
using TMPro;
using UnityEngine;

public class DescriptionText : MonoBehaviour
{
    public TextMeshProUGUI textMesh;
    public float lingeringTime = 2f;

    public GameObject bg;

    public TypewriterTextManager typewriterManager;


    /// <summary>
    /// Transition effect on bg; SetupText tweens its effectFactor from 0 to 1 over half a second.
    /// </summary>
    private Coffee.UIEffects.UITransitionEffect effectImage;

    private bool isActive = false;
    public bool showTypeWrite = true;

    private string fullText = null;
    private string tempText = null;
    /// <summary>
    /// Number of characters already uncovered, kept between 0 and fullText.Length.
    /// </summary>
    private int charPosition = 0;
    
    private float timer = 0f;

    private int currentTween;

    public System.Action finalCallback;
    // Start is called before the first frame update
    void Start()
    {
        effectImage = bg.GetComponent<Coffee.UIEffects.UITransitionEffect>();

        effectImage.effectFactor = 0f;
    }

   public DescriptionText SetupText(string text, bool showTypewrite = true)
    {
        // SetupText can run before Start, so the effect is fetched and reset here too.
        if (effectImage == null)
        {
            effectImage = bg.GetComponent<Coffee.UIEffects.UITransitionEffect>();

            effectImage.effectFactor = 0f;
        }
        gameObject.SetActive(true);

        textMesh.text = "";
        charPosition = 0;
        timer = 0f;
        tempText = "";
        fullText = text;
        isActive = true;

        // Without the typewriter the background is hidden and the full text is assigned right
        // away, but the effect tween below still runs.
        if (!showTypewrite)
        {
            bg.SetActive(false);
        }

        showTypeWrite = showTypewrite;

        if (!showTypewrite)
        {
            textMesh.text = fullText;
        }

        LeanTween.value(gameObject, 0f, 1f, .5f).setOnUpdate(
            (float val) =>
            {
                effectImage.effectFactor = val;
            }
        );

        return this;
    }
    

    public void UpdateText()
    {
        if (!showTypeWrite)
        {
            timer += Time.deltaTime;

            // The text stays as long as typing would have taken, e.g. 0.05 s per char times 40
            // chars = 2 s, then lingers lingeringTime + 3 more seconds.
            if (timer > typewriterManager.secondsToAddChar * fullText.Length)
            {
                // Clearing isActive stops Update from calling this again, so the destroy tween is
                // started only once.
                isActive = false;

                currentTween = LeanTween.value(gameObject, 0f, 1f, lingeringTime + 3f).setOnComplete(
                    () =>
                    {
                        // Unity's overloaded null check skips the destroy and callback if the
                        // object is already gone.
                        if (this != null && gameObject != null)
                        {
                            Destroy(gameObject);

                            finalCallback?.Invoke();
                        }
                    }
                ).id;
            }

            return;
        }


        if (charPosition < fullText.Length)
        {
            timer += Time.deltaTime;

            if (timer > typewriterManager.secondsToAddChar)
            {
                tempText = "";

                var discoveredText = fullText.Substring(0, charPosition);
                // For "Hello" at charPosition 2 this gives "He<alpha=#00>llo". The hidden tail
                // keeps the text layout fixed while letters appear.
                var undiscoveredText = fullText.Substring(charPosition, fullText.Length-charPosition);
                //Replace surflayer printed text to invisible
                tempText = discoveredText + "<alpha=#00>" + undiscoveredText;

                textMesh.text = tempText;
                
                // With charsPerFrame 3 and 5 characters, the position goes 0, 3, then is clamped
                // to 5, and the next frame takes the else branch.
                charPosition += typewriterManager.charsPerFrame;

                charPosition = Mathf.Min(charPosition, fullText.Length);

                timer = 0f;
                
                typewriterManager.PlaySFX(TypewriterTextManager.SFX.Typewriter);
            }
        }
        else
        {
            // Writes the text without the alpha tag, so the final characters become visible.
            textMesh.text = fullText;

            isActive = false;
            currentTween = LeanTween.value(gameObject, 0f, 1f, lingeringTime).setOnComplete(
                () =>
                {
                    if (this != null && gameObject != null)
                    {
                        Destroy(gameObject);

                        finalCallback?.Invoke();
                    }
                }
            ).id;
        }
    }

    public void CleanUp()
    {
        // Cancelling with true runs the completion callback, which destroys the object and invokes
        // finalCallback; with no tween running, the object is only destroyed.
        if (LeanTween.isTweening(currentTween))
        {
            LeanTween.cancel(currentTween, true);
        }
        else if (this != null && gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    private void Update()
    {
        if (isActive)
        {
            UpdateText();
        }
    }
}
