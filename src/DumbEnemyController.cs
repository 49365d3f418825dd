/*
 * An EnemyController that can be frozen and resumed, with the P key as a toggle. Pausing raises
 * OnPause and sets the Animator speed to zero. Unpausing restores the saved speed. The isPaused
 * flag makes repeated calls to either method do nothing.
 */
using UnityEngine;

public class DumbEnemyController : EnemyController
{
   private SingleSceneEnemyManager m_singleSceneEnemyManager;

   private bool isPaused;
   private float prevAnimSpeed = 1;

   public System.Action<bool> OnPause;

   public void Setup(SingleSceneEnemyManager singleSceneEnemyManager)
    {
        m_singleSceneEnemyManager = singleSceneEnemyManager;

    }

   void Update()
   {
        if (Input.GetKeyDown(KeyCode.P))
        {
            if(isPaused)
                UnPause();
            else
                Pause();
            
            Debug.Log($"pause: {isPaused}");
        }
   }

   private void SetupComponents()
    {
        if (m_anim == null)
            m_anim = GetComponent<Animator>();
    }
   


   public void Pause()
    {
        if (isPaused)
        {
            Debug.Log($"already paused");
            return;
        }
        
        isPaused = true;
        
        // Listeners get true here, after the flag is set.
        OnPause?.Invoke(isPaused);
        
      
        PauseAnim(true);
    }

    
    public void UnPause()
    {
        if(!isPaused)
            return;
        
        // Listeners hear false before the flag is cleared. During the callback isPaused still
        // reads true.
        OnPause?.Invoke(false);
        
        PauseAnim(false);

        isPaused = false;
    }


    private void PauseAnim(bool pauseAnim)
    {
        if (pauseAnim)
        {
            // The speed is saved so that resuming restores it. For example, a speed of 1.5 drops
            // to 0 and later returns to 1.5. This uses m_anim, which must already be assigned.
            prevAnimSpeed = m_anim.speed;
            m_anim.speed = 0;
        }
        else
        {
            m_anim.speed = prevAnimSpeed;
        }
    }
}
