/*
 * Drives an enemy ship from its distance to the player on each physics step: some ships roam when
 * far, all chase the player between 4.5 and 12 units, face it up close, and fire a type-dependent
 * volley every 2.5 seconds within 6.5 units. Algae triggers divide its speed while the ship is
 * inside. TakeDamage lowers health and, on the hit that reaches zero, plays the explosion and asks
 * ItemsHandler for drops. Once alive is false, all behaviour stops.
 */
using UnityEngine;

public class Enemy : MonoBehaviour
{
    public Transform firePoint;
    public GameObject bulletPrefab;
    public GameObject itemHealth;
    public GameObject itemSpeed;
    public GameObject itemAttack;
    public Rigidbody2D rb;
    public float speed;
    public string type;
    public int health = 60;
    public bool alive = true;

    GameObject player;
    float timer;
    bool moving = false;

    private float distancetoPlayer;
    private int speedReduceAlgae = 3;

    // Bool to decide if enemies should move around or stay in place
    private void Start()
    {
        player = GameObject.Find("player");
        // The float range runs from 0 to 50 and the cast truncates, so only values of 38 or more
        // make the ship roam, about a quarter of ships.
        var random = (int)Random.Range(0f, 50f);
        if (random > 37)
        {
            moving = true;
        }
    }

    private void FixedUpdate()
    {
        distancetoPlayer = (player.transform.position - transform.position).magnitude;

        // A timeScale of 0 means paused, and then the ship neither moves nor shoots.
        if (Time.timeScale != 0 && alive)
        {
            if (distancetoPlayer > 12 && moving)
            {
                MoveEnemy();
            }
            if (distancetoPlayer > 4.5f && distancetoPlayer < 12)
            {
                RotateTowardsTarget(90);
                MoveEnemy();
            }
            // Between 4.5 and 5.5 both rotations run, and this Slerp starts from the result of the
            // first.
            if (distancetoPlayer < 5.5f)
            {

                if(type == "small") { RotateTowardsTarget(90); }
                else { RotateTowardsTarget(0); }
            }
            if (distancetoPlayer < 6.5f && timer > 2.5f)
            {
                Shoot();
                timer = 0;
            }

            // Inside FixedUpdate, Time.deltaTime gives the fixed step, so timer counts seconds.
            timer += Time.deltaTime;
        }
    }

    void RotateTowardsTarget(float offset)
    {
        float rotSpeed = 2f * speed;
        Vector3 vectorToTarget = (player.transform.position - transform.position);
        vectorToTarget.Normalize();
        // An offset of 90 aims the local down axis, along which MoveEnemy pushes, at the player;
        // an offset of 0 aims the local right axis instead.
        Quaternion toRotation = Quaternion.AngleAxis((Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg) + offset, Vector3.forward);

        // The Slerp fraction is rotSpeed times the step: with speed 5 and a 0.02 step, the ship
        // covers 20% of the remaining angle per call.
        transform.rotation = Quaternion.Slerp(transform.rotation, toRotation, rotSpeed * Time.deltaTime);  
    }

    void MoveEnemy()
    {
        rb.AddRelativeForce(Vector2.down * speed);
    }

    void Shoot()
    {
       if(type == "normal")
       {
            Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
            // A normal ship leaves firePoint turned, so each volley starts from the opposite side;
            // a big ship turns it twice and ends where it began.
            firePoint.Rotate(0, 0, 180, Space.Self);
            Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
       }
       else if(type == "big")
       {
            Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
            firePoint.Rotate(0, 0, 180, Space.Self);
            Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);

            // The second pair is placed 0.75 lower in world y, whatever the ship's rotation.
            Instantiate(bulletPrefab, new Vector3(firePoint.position.x, firePoint.position.y - 0.75f, firePoint.position.z), firePoint.rotation);
            firePoint.Rotate(0, 0, 180, Space.Self);
            Instantiate(bulletPrefab, new Vector3(firePoint.position.x, firePoint.position.y - 0.75f, firePoint.position.z), firePoint.rotation);
       }
       else if(type == "small")
       {
           Instantiate(bulletPrefab, firePoint.position, firePoint.rotation);
       }
        FindObjectOfType<AudioManager>().PlayRelativeToDistance("BulletFiring", distancetoPlayer, 3);
    }

    void OnTriggerEnter2D(Collider2D hittedObject)
    {
        if(hittedObject.tag == "algae")
        {
            // For example, a speed of 6 becomes 2 inside a patch and 6 again on exit; overlapping
            // two patches divides it twice.
            speed = speed / speedReduceAlgae;
        }
    }
    void OnTriggerExit2D(Collider2D hittedObject)
    {
        if (hittedObject.tag == "algae")
        {
            speed = speed * speedReduceAlgae;
        }
    }

    public void TakeDamage(int damage)
    {
        health -= damage;
        // Die runs once, on the hit that sinks the ship.
        if(health <= 0 && alive)
        {
            alive = false;
            Die(); 
        }
    }
    void Die()
    {
        FindObjectOfType<AudioManager>().PlayRelativeToDistance("ShipExplosionSound", distancetoPlayer, 3);
        FindObjectOfType<ItemsHandler>().DropPowerUps(type, firePoint.position);
    }
}
