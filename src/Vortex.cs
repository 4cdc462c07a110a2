/*
 * Spins the vortex sprite and, while a Player or Enemy stays inside its trigger, pulls it toward
 * the center and swings it clockwise around the vortex.
 */
using UnityEngine;

public class Vortex : MonoBehaviour
{
    void Update()
    {
        // Negative z turns clockwise at 100 degrees per second.
        transform.Rotate(new Vector3(0, 0, -100) * Time.deltaTime);
    }

    public void DragToCenter(Player trigger)
    {
        Vector3 direction = (transform.position - trigger.transform.position).normalized; 
        trigger.GetComponent<Rigidbody2D>().AddForce(direction);
        trigger.transform.RotateAround(transform.position, new Vector3(0, 0, -1), 20 * Time.deltaTime);
    }

    void DragEnemyToCenter(Enemy trigger)
    {
        Vector3 direction = (transform.position - trigger.transform.position).normalized;
        // Enemies get a fifth of the player's unit pull and half the orbit speed, 10 instead of 20
        // degrees per second.
        trigger.GetComponent<Rigidbody2D>().AddForce(direction / 5);
        trigger.transform.RotateAround(transform.position, new Vector3(0, 0, -1), 10 * Time.deltaTime);
    }

    void OnTriggerStay2D(Collider2D triObject)
    {
        Player trigger = triObject.GetComponent<Player>();
        if (trigger != null)
        {
            DragToCenter(trigger);
        }

        // Checked separately, so an object with both components is pulled twice.
        Enemy triggerEnemy = triObject.GetComponent<Enemy>();
        if(triggerEnemy != null)
        {
            DragEnemyToCenter(triggerEnemy);
        }
    }
}
