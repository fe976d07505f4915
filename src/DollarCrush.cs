/*
 * Deactivates a falling bill after about 4 seconds of play time, making its body kinematic while
 * the game is paused. It resets the timer so the object can be enabled and run again.
 */
using UnityEngine;
using System.Collections;

public class DollarCrush : MonoBehaviour
{
    Rigidbody2D rgdBody2D;
    float disableTime = 4;
    void Start()
    {
        rgdBody2D = GetComponent<Rigidbody2D>();
    }
    void OnEnable()
    {
        StartCoroutine("DisableAfter");
    }
    IEnumerator DisableAfter(  )
    {
        // The short wait lets Start fetch the Rigidbody2D first, since OnEnable runs before Start.
        yield return new WaitForSeconds( 0.01f );
        while(true)
        {
            if(GameManager.gameState == GameState.Play)
            {   
               
                rgdBody2D.isKinematic = false;
                yield return new WaitForSeconds(0.02f);
                // A 4 s budget in 0.02 s steps is about 200 steps. Paused time does not count, and
                // any state other than Play or Pause deactivates the bill at once.
                disableTime-=0.02f;
            }
            else if(GameManager.gameState == GameState.Pause)
            {
                rgdBody2D.isKinematic=true;
                yield return new WaitForSeconds(0.4f);
                
            }
            else
            {
                break;
            }
            if(disableTime <0)
                break;
            
        }
        gameObject.SetActive(false);
        disableTime =4;
    }
}
