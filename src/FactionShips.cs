using UnityEngine;

public class FactionShips : MonoBehaviour
{
    public Rigidbody2D rb;
    public float speed;
    public float steeringSpeed;

    // should the ship move? doesn't move when the player is far away
    bool moving = false;
    GameObject player;
    void Start()
    {
        player = GameObject.Find("player");
        // Values 16 to 49 make the ship move, which is about 68 percent.
        var random = (int)Random.Range(0f, 50f);
        if (random > 15)
        {
            moving = true;
        }
    }

    // Update is called once per frame
    void Update()
    {
        var distancetoPlayer = (player.transform.position - transform.position).magnitude;
        if (moving && distancetoPlayer < 15)
        {
            MoveShip();
        }
       
    }

    // when a bullet collides with the ship, the enemy behaviour is enabled so that the boat can start shooting and act as an enemy
    void OnTriggerEnter2D(Collider2D hittedObject)
    {
        // Only the player's shot, found by its clone name, turns this ship hostile; the script
        // then removes itself.
        if (hittedObject.name == "bullet(Clone)")
        {
            gameObject.GetComponent<Animator>().enabled = true;
            gameObject.GetComponent<Enemy>().enabled = true;
            Destroy(this);
        }
        else
        {
            // Other contacts push the ship sideways in proportion to its current speed.
            rb.AddRelativeForce(Vector2.right * rb.velocity.magnitude * steeringSpeed / 2);
        }
    }

    void MoveShip()
    {
        rb.AddRelativeForce(Vector2.down * speed);
    }
}
