/*
 * Lets the player collect the cure by staying in its trigger: Player is told collecting is under
 * way, a counter rises about once a second, and once it reaches 5 Player is told the cure is found
 * and this object is destroyed. Leaving early resets the counter.
 */
using UnityEngine;

public class Cure : MonoBehaviour
{
    public StatusBar statusBar;
    float timer = 0;
    int counter = 0;
    bool foundCure = false;
    
    private void OnTriggerStay2D(Collider2D col2d)
    {
        if (col2d.name == "player")
        {
            col2d.GetComponent<Player>().PlayerCollectCure(true);
            if (timer > 1 && counter <= 5)
            {
                timer = 0;
                counter++;
            }
            else if (counter >= 5)
            {
                col2d.GetComponent<Player>().PlayerFoundCure();
                // foundCure keeps OnTriggerExit2D from resetting and reporting collection as
                // stopped once the cure is found.
                foundCure = true;
                Destroy(gameObject);
            }
            timer += Time.deltaTime;
        }  
    }

    private void OnTriggerExit2D(Collider2D col2d)
    {
        if (col2d.name == "player" && !foundCure)
        {
            counter = 0;
            col2d.GetComponent<Player>().PlayerCollectCure(false);
        }
    }

    public Vector3 GetPosition()
    {
        return transform.position;
    }
}
