/*
 * A test helper that toggles an Animator between stateA and stateB when Keypad0 is pressed.
 */
using UnityEngine;

public class DummyLineAnimationTestAssistance3000Reloaded : MonoBehaviour
{
    Animator dummylineAnim;
    string stateA = "stateA";
    string stateB = "stateB";
    bool previusButton, currentButton;
    #region MonoBehaviour
    void Start()
    {
        dummylineAnim = GetComponentInChildren<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // The flags lag a frame: the key-down read at the end of one Update is compared in the
        // next. When they differ, a trigger toward the other state is set. Otherwise both triggers
        // are reset so that neither lingers.
        if (previusButton != currentButton)
        {
            string controller = dummylineAnim.GetCurrentAnimatorStateInfo(0).IsName(stateA) ? "GoToB" : "GoToA";
            dummylineAnim.SetTrigger(controller);
        }
        else
        {
            dummylineAnim.ResetTrigger("GoToA");
            dummylineAnim.ResetTrigger("GoToB");
        }

        previusButton = currentButton;
        currentButton = Input.GetKeyDown(KeyCode.Keypad0) ? true : false;
    }
    #endregion

}
