/*
 * Scrolls its own object to endPosition with LeanTween after startDelay and staggers the fade-in
 * and fade-out of each side image. When the move completes, it shows the exit button and sets
 * scrollCompleted, which CreditsMenuManager reads to stop hiding its own exit button.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreditsScroller : MonoBehaviour
{
    public float totalTime = 60;
    private float timePerCredit = 1.5f;
    private float m_timer = 0;

    public float startDelay = 5f;
    public Transform endPosition;
    public List<GameObject> singleCredits;

    private int m_currentCreditIndex = 0;

    public GameObject exitButton;
    public List<CanvasGroup> sideImages;
    
    [HideInInspector]
    public bool scrollCompleted = false;

    private GameObject m_ownGO;

    void Awake()
    {
        m_ownGO = gameObject;
    }
    
    void OnDestroy()
    {
        endPosition =  null;
        singleCredits?.Clear();
        singleCredits = null;
        sideImages?.Clear();
        sideImages = null;
    }
    
    void Start()
    {
        exitButton.SetActive(false);
        LeanTween.move(m_ownGO, endPosition, totalTime).setDelay(startDelay).setOnComplete(TurnOnExitButton);
        
        for(int i =0; i < sideImages.Count; i ++)
        {
            // Fades are spaced over 70% of totalTime, counted from Start rather than after
            // startDelay. With totalTime 60 and three images the step is 14, so each image fades
            // in over 2 seconds at 14, 28 and 42, then fades out 5 seconds later.
            LeanTween.alphaCanvas(sideImages[i], 1, 2f).setDelay((totalTime *.7f / sideImages.Count) * (i + 1));
            LeanTween.alphaCanvas(sideImages[i], 0, 2f).setDelay(((totalTime *.7f / sideImages.Count) * (i + 1))+5);
        }

        timePerCredit = (totalTime / singleCredits.Count);
    }

    private void TurnOnExitButton()
    {
        scrollCompleted = true;
        exitButton.SetActive(true);
    }
}
