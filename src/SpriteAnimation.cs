/*
 * Plays a list of sprites on the attached Image at a fixed rate, then hides it and signals the end
 * through OnEndAnim.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SpriteAnimation : GuiFxAnimation
{
    public List<Sprite> frames;
    public float fps;
    public bool pingPongEffect = false;
    public bool inverted = false;
    private Image imageRenderer;
    private bool m_animating;
    private int m_currFrame;
    private int m_minFrame;
    private int m_maxFrame;
    private float m_frametime
    ;
    private float m_frametimer;
    private bool forward;
    protected override void StartAnimation()
    {
        m_currFrame = 0;
        m_maxFrame = frames.Count - 1;
        m_minFrame = 0;

        // With fps at 0 this is infinite, so the frame never advances.
        m_frametime = 1/fps;

        forward = !inverted;
        // Inverted playback starts on the last frame and runs backwards first.
        if (inverted)
        {
            m_currFrame = m_maxFrame;
        }

        imageRenderer.sprite = frames[m_currFrame];

        m_animating = true;
        imageRenderer.enabled = true;


    }
    void Update()
    {
        if (m_animating)
        {
            m_frametimer += Time.deltaTime;

            if (m_frametimer >= m_frametime)
            {
                // Reset to zero rather than reduced, so time beyond one frame is dropped.
                m_frametimer = 0f;
                if (forward)
                    m_currFrame++;
                else
                    m_currFrame--;

                // Going backwards below 0 bounces to frame 1 and turns forward. With five frames
                // inverted, the sequence is 4,3,2,1,0,1,2,3,4 and then it ends.
                if (m_currFrame < 0)
                {
                    m_currFrame = 1;
                    forward = true;
                }

                imageRenderer.sprite = frames[m_currFrame];

                if (m_currFrame >= m_maxFrame)
                {
                    AnimationEnd();
                }
            }
        }
    }
    void AnimationEnd()
    {
        imageRenderer.enabled = false;
        m_animating = false;
        OnEndAnim();
    }

    // Start is called before the first frame update
    void Awake()
    {
        // Hidden until StartAnimation so nothing shows before playback.
        imageRenderer = GetComponent<Image>();
        imageRenderer.enabled = false;
    }
}
