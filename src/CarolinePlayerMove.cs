/*
 * Turns the animator's run flag on when a reported speed is above speedToRun and off otherwise; a
 * speed equal to the threshold counts as not running.
 */
using UnityEngine;

public class CarolinePlayerMove : MonoBehaviour
{
    [SerializeField] private Animator m_animator;
    [SerializeField] private PlayerMovement m_playerMovement;
    [SerializeField] private float speedToRun;

    void Start()
    {
        
    }

    private void OnSpeedChange(float speed)
    {
        if (speed > speedToRun)
        {
            m_animator.SetBool("run", true);
        }
        else
        {
            m_animator.SetBool("run", false);
        }
    }
}
