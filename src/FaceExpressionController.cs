/*
 * Drives the character's facial animation through an Animator. Every expression change cross-fades
 * on one fixed layer to a state whose name is the expression's enum name. Update does nothing
 * until Setup has received both references. After that, each frame it sets the FacialGestures
 * layer weight from the light-zone check and forces Scared in darkness. It then advances the
 * return timer and pushes the look values. The two timed ChangeExpression overloads store a return
 * target and a duration, and ReturnToPreviusTimer counts that duration down and cross-fades back
 * to the target.
 */
using Sirenix.OdinInspector;
using System;
using UnityEngine;

public class FaceExpressionController : MonoBehaviour
{

    #region Expressions by animations
    /// <summary>
    /// Each value name is passed to CrossFade through Enum.GetName, so it must match an Animator
    /// state name on the expressions layer. Renaming a value means renaming that state too.
    /// </summary>
    public enum CarolinExpressions
    {
        Normal,
        Hurt,
        Content,
        Angry,
        Scared,
        Surprised,
        Doubtful
    }

    /// <summary>
    /// prevExpression is the state the timer fades back to. The timed overloads and the
    /// single-argument overload all overwrite it.
    /// </summary>
    CarolinExpressions prevExpression;
    CarolinExpressions currentExpression;
    CarolinExpressions m_defaultExpression = CarolinExpressions.Normal;

    /// <summary>
    /// Passed to every CrossFade call as the transition duration.
    /// </summary>
    float transitionSpeed = 0.4f;

    /// <summary>
    /// While returnToPrevius is true, ReturnToPreviusTimer subtracts each frame's delta time from
    /// newExpressionTime, which holds seconds.
    /// </summary>
    bool returnToPrevius;
    float newExpressionTime = 0f;
    #endregion

    #region Expression by actions
    int blinkLayerIndex = 4;
    /// <summary>
    /// Hard-coded layer index used by every CrossFade here. It must match the layer order in the
    /// Animator.
    /// </summary>
    int expressionsLayerIndex = 5;

    /// <summary>
    /// Written to the Animator floats "xLook" and "yLook" every frame once setup has succeeded.
    /// </summary>
    [SerializeField, Range(-1f, 1f)]
    float xLook;
    [SerializeField, Range(-1f, 1f)]
    float YLook;
    #endregion

    #region Private Members
    PlayerController m_playerController;
    Animator m_anim;
    /// <summary>
    /// Stays false until Setup receives both a controller and an animator that are not null.
    /// </summary>
    bool m_setupCorrectly;
    #endregion

    private void OnDestroy()
    {
        m_playerController = null;
        m_anim = null;
    }

    public void Setup(PlayerController playerController, Animator anim)
    {
        m_playerController = playerController;
        m_anim = anim;

        if (m_playerController != null && m_anim != null)
            m_setupCorrectly = true;
    }

    private void Update()
    {
        if (!m_setupCorrectly)
            return;

        // Outside a light zone the face is forced to Scared every frame; ChangeExpression ignores
        // the repeat once the same value is stored as the current expression.
        if (!m_playerController.IsInLightZone())
        {
            m_anim.SetLayerWeight(m_anim.GetLayerIndex("FacialGestures"), 1f);
            ChangeExpression(CarolinExpressions.Scared);
        }
        else
        {
            m_anim.SetLayerWeight(m_anim.GetLayerIndex("FacialGestures"), 0f);
        }

        // Runs after the light-zone check, so a return that fires on this frame is followed on the
        // next frame by another Scared request if the character is still in darkness.
        ReturnToPreviusTimer();

        m_anim.SetFloat("xLook", xLook);
        m_anim.SetFloat("yLook", YLook);
    }

    void ReturnToPreviusTimer()
    {
        if (returnToPrevius)
        {
            newExpressionTime -= Time.deltaTime;

            if (newExpressionTime <= 0)
            {
                var m_stateName = Enum.GetName(typeof(CarolinExpressions), prevExpression);
                m_anim.CrossFade(m_stateName, transitionSpeed, expressionsLayerIndex);
                // Updating currentExpression keeps the equality check in the single-argument
                // overload in step with what is actually shown.
                currentExpression = prevExpression;

                returnToPrevius = false;
            }
        }
    }

    /// <summary>
    /// This overload leaves any pending timer running. Example: Normal, then a timed Scared for 2 s
    /// (prev becomes Normal), then Angry sets prev to Scared, and when the timer expires the face
    /// fades back to Scared.
    /// </summary>
    public void ChangeExpression(CarolinExpressions carolineExpression)
    {
        // Compares against the current expression, so the same expression requested twice in a
        // row does not cross-fade again.
        if (currentExpression == carolineExpression)
            return;

        prevExpression = currentExpression;
        currentExpression = carolineExpression;

        var m_stateName = Enum.GetName(typeof(CarolinExpressions), carolineExpression);
        m_anim.CrossFade(m_stateName, transitionSpeed, expressionsLayerIndex);
    }

    /// <summary>
    /// Tarda n segundos en volver a la expresion anterior
    /// </summary>
    /// <param name="carolineExpression"></param>
    /// <param name="returnToPreviusTime"></param>
    public void ChangeExpression(CarolinExpressions carolineExpression, float returnToPreviusTime)
    {
        // There is no equality check here, so it always cross-fades and restarts the timer. Called
        // with the current expression, prev becomes that same expression.
        prevExpression = currentExpression;
        currentExpression = carolineExpression;

        var m_stateName = Enum.GetName(typeof(CarolinExpressions), carolineExpression);
        m_anim.CrossFade(m_stateName, transitionSpeed, expressionsLayerIndex);

        newExpressionTime = returnToPreviusTime;
        returnToPrevius = true;
    }

    /// <summary>
    /// Si se cambia a una nueva expresión que no refleja la salud
    /// se pasara a la de salud depues de tanto tiempo
    /// true = sano
    /// false = lastimado
    /// </summary>
    /// <param name="carolineExpression"></param>
    /// <param name="healty"></param>
    public void ChangeExpression(CarolinExpressions carolineExpression, bool healty, float returnToHealth)
    {
        // The return target comes from the health flag, Normal or Hurt, and not from the
        // expression that was showing before.
        prevExpression = healty ? CarolinExpressions.Normal : CarolinExpressions.Hurt;
        currentExpression = carolineExpression;

        var m_stateName = Enum.GetName(typeof(CarolinExpressions), carolineExpression);
        m_anim.CrossFade(m_stateName, transitionSpeed, expressionsLayerIndex);

        newExpressionTime = returnToHealth;
        returnToPrevius = true;
    }

    /// <summary>
    /// Context-menu entries call the overloads directly so expressions can be tried from the
    /// inspector.
    /// </summary>
    [ContextMenu(" EnteraDeNormal")]
    public void EnteraDeReseteada()
    {
        ChangeExpression(CarolinExpressions.Normal);
    }
    [ContextMenu(" Terrible De Enojona")]
    public void EnteraSustada()
    {
        ChangeExpression(CarolinExpressions.Angry);
    }

    [ContextMenu(" Terrible Contenta")]
    public void EnteraContenta()
    {
        ChangeExpression(CarolinExpressions.Content);
    }

    [ContextMenu(" Terrible Asustada, pero se le paso")]
    public void EnteraAsustadisa()
    {
        // Scared, fading back after 2 seconds to whatever was current before.
        ChangeExpression(CarolinExpressions.Scared, 2f);
    }

    [ContextMenu(" le Pegan, pero se le pasa...")]
    public void EnteraDeRecuperativa()
    {
        // Hurt, then back to Normal after 0.3 seconds because the flag is true.
        ChangeExpression(CarolinExpressions.Hurt, true, 0.3f);
    }
}
