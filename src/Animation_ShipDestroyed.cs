/*
 * Plays an enemy ship's damage animations from its Enemy health each frame: one trigger after it
 * loses stepsDestroy health from the start value, a second after twice that, and a sinking one at
 * zero, which also clears the Enemy's alive flag. Each trigger is set again every frame while its
 * threshold holds.
 */
using UnityEngine;

public class Animation_ShipDestroyed : MonoBehaviour
{
    public int stepsDestroy = 20;

    Animator b_Animator;
    Rigidbody2D b_rb;
    Enemy b_enemy;
    int b_starthealth;
    // Start is called before the first frame update
    void Start()
    {
        b_Animator = gameObject.GetComponent<Animator>();
        b_rb = gameObject.GetComponent<Rigidbody2D>();
        b_enemy = gameObject.GetComponent<Enemy>();
        b_starthealth = b_enemy.health;
    }

    // Update is called once per frame
    void Update()
    {
        // With start health 60 and stepsDestroy 20, Destroyed1 fires at 40 or below and Destroyed2
        // at 20 or below.
        if(b_enemy.health <= b_starthealth - stepsDestroy)
        {
            PlayAnimation("Destroyed1");
            Debug.Log("health = " + b_enemy.health);
        }
        if (b_enemy.health <= b_starthealth - 2 * stepsDestroy)
        {
            PlayAnimation("Destroyed2");
            Debug.Log("2 -- health = " + b_enemy.health);
        }
        if (b_enemy.health <= 0)
        {
            b_enemy.alive = false;
            PlayAnimation("Destroyed3");
        }
    }

    void PlayAnimation(string trigger)
    {
        b_Animator.SetTrigger(trigger);
    }
}
