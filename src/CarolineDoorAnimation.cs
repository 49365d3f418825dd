/*
 * Hintable behaviour that, before its action, glides the player to a marker transform over half a
 * second, blends the player's rotation toward the marker's rotation and sets the animator's
 * DoorTransition flag. From then on, Update keeps the animator's speed at 1. Setup only stores the
 * hint, and the after-action hook does nothing.
 */
using UnityEngine;

public class CarolineDoorAnimation : MonoBehaviour, IHintableCustomBehaviour
{
    public GameObject playerObject;
    public Animator playerAnimator;
    public Transform playerSetPosition;
    public HintableBehaviour hintable;
    public GameObject m_ownGO;

    private float setPositionTweenTime = 0.5f;
    private bool active;

    private void Awake()
    {
        m_ownGO = gameObject;
    }

    void OnDestroy()
    {
        playerObject = null;
        playerAnimator = null;
        playerSetPosition = null;
        hintable = null;
        m_ownGO = null;
    }

    public void Setup(HintableBehaviour hint, bool initialized)
    {
        hintable = hint;
    }

    public void TriggerAfterAction()
    {
        return;
    }

    public void TriggerBeforeAction()
    {
        LeanTween.move(playerObject, playerSetPosition.position, setPositionTweenTime).setOnComplete(() =>
        {
           
        });

        LeanTween.value(m_ownGO, 0f, 1f, setPositionTweenTime).setOnUpdateRatio((val, ratio) =>
        {
            // Each update slerps from the current rotation by the tween's ratio, so the rotation
            // reaches the marker exactly when the ratio hits 1.
            playerObject.transform.rotation =
                Quaternion.Slerp(playerObject.transform.rotation, playerSetPosition.rotation, ratio);
        });

        playerAnimator.SetBool("DoorTransition", true);
        active = true;
    }

    private void Update()
    {
        if(active)
            playerAnimator.speed = 1;
    }
}
